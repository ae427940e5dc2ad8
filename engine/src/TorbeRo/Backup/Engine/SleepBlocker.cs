namespace TorbeRo.Backup.Engine
{
    public static class SleepBlocker
    {
        /// <summary>
        /// Each call makes a new guard; none is shared between callers.
        /// </summary>
        public static SleepGuard Hold()
        {
            return new SleepGuard();
        }
    }
}
