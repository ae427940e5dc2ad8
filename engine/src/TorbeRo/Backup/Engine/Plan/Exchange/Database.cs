namespace TorbeRo.Backup.Engine.Plan.Exchange
{
    /// <summary>
    /// An Exchange database: its data file, and its own log folder or its storage group's.
    /// </summary>
    public class Database
    {
        public string Name { get; set; }
        public string StorageGroupName { get; set; }
        public string DataFilePath { get; set; }
        public string LogFolderPath { get; set; }
    }
}
