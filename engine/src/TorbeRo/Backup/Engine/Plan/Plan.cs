using System;
using System.Linq;
using TorbeRo.Base.Encryption;

namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// A file backup plan: files and folders, filtered, into the account ConnectionID names.
    /// </summary>
    public class Plan : BaseBackupPlan, IEncryptionSettings, IBackupFileSettings, CloudRetentionSettings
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
                TorbeRo.Backup.Engine.PlanHistory.SqliteDatabaseAccessor.BaseDatabaseUtil.GetImportStatus(ImportSettings.JobID));
        }

        // The plan wizards' members.
        public System.Collections.Generic.List<string> ExcludeFodlerList { get; set; } = new System.Collections.Generic.List<string>();

        /// <summary>
        /// Whether ExcludeFodlerList names a folder of that name (the case aside): such folders are not backed up.
        /// </summary>
        public bool IsSkippedFolder(string name)
        {
            return ExcludeFodlerList != null && ExcludeFodlerList.Exists(f => string.Equals(f.Trim(), name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Whether a folder of the file's path below a root (its parts split by separator, the file's name last) is one
        /// the plan skips.
        /// </summary>
        public bool IsInSkippedFolder(string pathBelowRoot, char separator)
        {
            string[] folders = pathBelowRoot.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries);
            return folders.Take(folders.Length - 1).Any(IsSkippedFolder);
        }
        public bool BackupEmptyFolders { get; set; }
        /// <summary>
        /// Only files modified in the last so many days are backed up; 0 for no limit.
        /// </summary>
        public int BackupOnlyModifiedDaysAgo { get; set; }
        /// <summary>
        /// Larger files (bytes) are skipped; 0 for no limit.
        /// </summary>
        public long MaxFileSize { get; set; }
        public FilesFilter CompressionFilter { get; set; } = new FilesFilter();
        public string CustomPath { get; set; }
        public bool AlwaysUseVSS { get; set; }

        /// <summary>
        /// Cancels the plan's import job at the import service.
        /// </summary>
        public void CancelImportJob()
        {
            ((TorbeRo.Backup.Engine.Cloud.Connection.S3Connection)GetActualConnection()).DeleteJob(ImportSettings.JobID);
        }
    }
}
