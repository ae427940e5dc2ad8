namespace TorbeRo.Backup.Engine.WebService
{
    /// <summary>
    /// Adds the SQL Server run's database counts to the common fields.
    /// </summary>
    public class BackupNotificationSQLServer : BackupNotificationBase
    {
        public SQLDatabaseBackupInfo[] Databases { get; set; }
        public int DatabasesCopied { get; set; }
        public int DatabasesFailed { get; set; }
        public int DatabasesScanned { get; set; }
        public string InstanceName { get; set; }
        public string SqlVersion { get; set; }
    }
}
