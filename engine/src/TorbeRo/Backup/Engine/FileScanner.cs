using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.PlanHistory;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// Reads an account's storage into its history when made, and answers what the history holds.
    /// The switches say what a browser of the storage shows and skips.
    /// </summary>
    public class FileScanner : ConnectionSession
    {
        public FileScanner(BaseConnection connection, bool backup, bool fullScan) : base(connection)
        {
            Refresh();
        }

        public bool NeedScanFiles { get; set; }
        public bool ShowDirectoriesToBrowser { get; set; }
        public bool ExcludeMySQLLogFiles { get; set; }
        public bool ExcludeMSSQLLogFiles { get; set; }
        public bool DontUseStandBy { get; set; }
        public bool CheckConnectionBeforeScan { get; set; }
        public bool ExcludeOracleLogFiles { get; set; }

        /// <summary>
        /// The account whose storage this is.
        /// </summary>
        public BaseConnection Catalog
        {
            get { return connection; }
        }

        public UsageSnapshot PlanHistory
        {
            get { return GetHistory(); }
        }

        /// <summary>
        /// Bytes the account stores.
        /// </summary>
        public long GetStoredSize()
        {
            return GetHistory().GetStoredSize();
        }

        public HistoryObject GetPlanHistory(string historyPath)
        {
            return GetHistory().FindFile(historyPath);
        }
    }
}
