namespace TorbeRo.Backup.Engine.WebService
{
    /// <summary>
    /// A backup file of a SQL Server run in its notification.
    /// </summary>
    public class SQLDatabaseBackupInfo
    {
        public string DatabaseName { get; set; }
        public string FileName { get; set; }
        public long Size { get; set; }
        public bool Success { get; set; }
        public string Message { get; set; }
    }
}
