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

        // The Exchange plan wizard: a database of a kind.
        public DatabaseTypes Type { get; set; }

        public Database()
        {
        }

        public Database(string name, DatabaseTypes type)
        {
            Name = name;
            Type = type;
        }
    }

    public enum DatabaseTypes
    {
        Mailbox,
        PublicFolder
    }
}
