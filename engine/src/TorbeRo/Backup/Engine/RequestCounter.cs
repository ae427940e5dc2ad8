namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The requests made to one host: how many were tried and how many succeeded.
    /// </summary>
    public class RequestCounter
    {
        public int Attempts;
        public int Success;

        // The plan runner's names.
        public int aZx { get { return Attempts; } }
        public int aZY { get { return Success; } }
    }
}
