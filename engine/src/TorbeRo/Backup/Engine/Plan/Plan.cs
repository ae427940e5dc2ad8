using System;
using TorbeRo.Base.Encryption;

namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// A file backup plan: files and folders, filtered, into the account ConnectionID names.
    /// </summary>
    public class Plan : BaseBackupPlan, IEncryptionSettings, IBackupFileSettings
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

        // The plan runner's members.

        public PlanItems ExcludedItems { get; set; } = new PlanItems();
        public bool UseFileNameEncryption { get; set; }
        public bool UseDifferentialUpload { get; set; }

        /// <summary>
        /// The import job when the plan sends its data on a device; null otherwise.
        /// </summary>
        public ImportSettings ImportSettings { get; set; }

        /// <summary>
        /// Days the versions of a file deleted at its source are kept.
        /// </summary>
        public int ActualRetentionDelay
        {
            get { return DeleteIfDeletedLocallyAfter; }
        }

        public string GetImportStatusDescription()
        {
            return ImportSettings == null ? string.Empty : string.Format("Import job {0}: {1}", ImportSettings.JobID,
                TorbeRo.Backup.Engine.PlanHistory.SqliteDatabaseAccessor.BaseDatabaseUtil.B(ImportSettings.JobID));
        }
    }
}
