namespace TorbeRo.Backup.Engine.WebService
{
    /// <summary>
    /// Adds the Exchange run's database counts to the common notification fields.
    /// </summary>
    public class BackupNotificationExchangeServer : BackupNotificationBase
    {
        public ExchangeDatabaseBackupInfo[] Databases { get; set; }
        public int DatabasesCopied { get; set; }
        public int DatabasesFailed { get; set; }
        public int DatabasesScanned { get; set; }
        public string ExchangeVersion { get; set; }
        public string InstanceName { get; set; }
    }
}
