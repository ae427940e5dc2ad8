using System;
using TorbeRo.Base.Encryption;

namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// A file backup plan: files and folders, filtered, into the account ConnectionID names.
    /// </summary>
    public class Plan : BaseBackupPlan, IEncryptionSettings
    {
        public PlanItems Items { get; set; } = new PlanItems();
        public FilesFilter BackupFilter { get; set; } = new FilesFilter();
        public bool IsSimple { get; set; }
        public bool SavePlanInCloud { get; set; }
        public bool DeleteCloudVersionIfDeletedLocally { get; set; }
        public int DeleteIfDeletedLocallyAfter { get; set; }

        /// <summary>
        /// Only files modified after this moment (UTC) are backed up; MinValue for no limit.
        /// </summary>
        public DateTime BackupOnlyAfterUTC { get; set; } = DateTime.MinValue;

        public DateTime GetRealBackupOnlyAfterUTC()
        {
            return BackupOnlyAfterUTC;
        }
    }
}
