using System;

namespace TorbeRo.Backup.Engine.WebService
{
    /// <summary>
    /// The import job of a plan that sends its data on a device, for a notification.
    /// </summary>
    public class ImportBackupPlanInfo
    {
        public bool IsAWSUsed { get; set; }
        public bool ImportBackupToDisk { get; set; }
        public string ImportBackupPlanStatus { get; set; }
        public string JobID { get; set; }
        public DateTime JobCreationDate { get; set; }
        public string ImportDeviceLocationStatus { get; set; }
        public string ImportJobProgressStatus { get; set; }
    }
}
