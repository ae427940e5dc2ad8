namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The restore options of the process: whether the archive retrieval is limited, and the limit.
    /// </summary>
    public static class BackupOptionsStore
    {
        public static bool LimitRetrieval { get; private set; }
        public static long RetrievalLimit { get; private set; }

        public static void SetRestoreOptions(bool limit, long peakRate)
        {
            LimitRetrieval = limit;
            RetrievalLimit = peakRate;
        }
    }
}
