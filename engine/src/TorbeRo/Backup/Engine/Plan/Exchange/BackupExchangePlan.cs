using System.Collections.Generic;

namespace TorbeRo.Backup.Engine.Plan.Exchange
{
    /// <summary>
    /// An Exchange backup plan: the databases (their data files and logs) of this server, taken from a VSS snapshot.
    /// </summary>
    public class BackupExchangePlan : BaseBackupPlan, IExchangeSettings
    {
        public List<Database> Databases { get; set; } = new List<Database>();
        public List<StorageGroup> StorageGroups { get; set; } = new List<StorageGroup>();
        public string ExchangeVersion { get; set; }
        public bool SavePlanInCloud { get; set; }

        public StorageGroup GetStorageGroupByName(string name)
        {
            return StorageGroups.Find(g => g.Name == name);
        }
    }
}
