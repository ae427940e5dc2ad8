namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The memory and temporary disk space a run may use for its buffers.
    /// </summary>
    public class MemoryManager
    {
        private static readonly MemoryManager instance = new MemoryManager();

        public long MaxMemory { get; private set; }
        public long MaxDisk { get; private set; }
        public string TemporaryFolder { get; private set; }

        public static MemoryManager GetInstance() { return instance; }

        public void Configure(long maxMemory, long maxDisk, string temporaryFolder)
        {
            MaxMemory = maxMemory;
            MaxDisk = maxDisk;
            TemporaryFolder = temporaryFolder;
        }

        /// <summary>
        /// Frees what the run's buffers hold.
        /// </summary>
        public void Release()
        {
            System.GC.Collect();
        }

        /// <summary>
        /// The hidden message window exists only on Windows; there is none here.
        /// </summary>
        public void DeleteMessageWindow()
        {
        }
    }
}
