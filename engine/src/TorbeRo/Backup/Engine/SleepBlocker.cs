namespace TorbeRo.Backup.Engine
{
    public static class SleepBlocker
    {
        public static SleepGuard A()
        {
            return new SleepGuard();
        }
    }
}
