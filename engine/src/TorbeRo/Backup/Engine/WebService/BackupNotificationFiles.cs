namespace TorbeRo.Backup.Engine.WebService
{
    /// <summary>
    /// Serialized under its own type, so these fields are sent along with the base ones.
    /// </summary>
    public class BackupNotificationFiles : BackupNotificationBase
    {
        public int FilesCopied { get; set; }
        public int FilesFailed { get; set; }
        public int FilesScanned { get; set; }
        public int FilesToBackup { get; set; }
        public long DataCopied { get; set; }
        public long DataToBackup { get; set; }
        public long DataScanned { get; set; }
        public long DiffDataToBackup { get; set; }
        public string DetailedReportUrl { get; set; }
        public int DaysLeftToDelete { get; set; }
        public int DaysLeftToPurge { get; set; }
        public int DelayPurgeFiles { get; set; }
        public ImportBackupPlanInfo ImportBackupPlanInfo { get; set; }
    }
}
