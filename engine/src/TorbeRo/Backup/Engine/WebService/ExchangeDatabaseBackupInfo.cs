namespace TorbeRo.Backup.Engine.WebService
{
    /// <summary>
    /// A database of an Exchange run in its notification.
    /// </summary>
    public class ExchangeDatabaseBackupInfo
    {
        public string DatabaseName { get; set; }
        public string StorageGroupName { get; set; }
        public int FilesCopied { get; set; }
        public bool Success { get; set; }
    }
}
