namespace TorbeRo.Backup.Engine.WebService
{
    /// <summary>
    /// What a notification of a run says, whatever the plan.
    /// </summary>
    public class BackupNotificationBase
    {
        /// <summary>
        /// Sent as XML by Notification2.Send. Each public read-write property becomes an element of
        /// the same name, so renaming one changes what the service receives.
        /// </summary>
        public string ComputerName { get; set; }
        public string PlanName { get; set; }
        public string RunOn { get; set; }
        public string Duration { get; set; }
        public string BuildNumber { get; set; }
        public string UserEmail { get; set; }
        public string Serial { get; set; }
        /// <summary>
        /// Enum values are written by name, so renaming a member changes the XML.
        /// </summary>
        public BackupStatuses BackupStatus { get; set; }
        public string Message { get; set; }
        public CloudStorageProvider StorageProvider { get; set; }
        public ActionCommandInfo PreBackupCommand { get; set; }
        public ActionCommandInfo PostBackupCommand { get; set; }
        public PlanTypes PlanType { get; set; }
        public string Alias { get; set; }
        public string BucketName { get; set; }
        public string UserName { get; set; }
        public string LicenseKey { get; set; }
        public string TrialKey { get; set; }
        public string TrialExpiresOn { get; set; }
        public CostEstimatesInfo CostEstimatesInfo { get; set; }
        public string Subject { get; set; }
        public string ProductID { get; set; }
    }
}
