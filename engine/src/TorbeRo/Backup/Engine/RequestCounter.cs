namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// Requests made of one host: attempts and successes.
    /// </summary>
    public class RequestCounter
    {
        public int aZx;
        public int aZY;
    }
}
