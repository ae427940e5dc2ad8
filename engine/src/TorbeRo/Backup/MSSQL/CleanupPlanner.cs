using System;
using System.Collections.Generic;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.PlanHistory;

namespace TorbeRo.Backup.MSSQL
{
    /// <summary>
    /// The retention of a SQL Server plan: a backup set (a full backup with the differential and log backups made on it)
    /// that the plan's retention no longer keeps goes whole; each stored version of its files is found (FileFound).
    /// </summary>
    public class CleanupPlanner
    {
        private readonly IExchangeSettings settings;
        private readonly UsageSnapshot usage;

        public CleanupPlanner(IExchangeSettings settings, BaseConnection connection)
        {
            this.settings = settings;
            usage = new UsageSnapshot(connection);
        }

        public event EventHandler<ItemEventArgs<FileToDelete>> FileFound;

        public void AddDatabase(DatabaseHistory history)
        {
            for (int i = 0; i < history.Backups.Count; i++)
            {
                DatabaseBackupSet set = history.Backups[i];
                if (BackupRetention.IsKept(history.Backups.Count - 1 - i, set.Time, settings))
                {
                    continue;
                }
                foreach (DatabaseBackupFile file in set.GetFiles())
                {
                    TorbeRo.Backup.Engine.PlanHistory.File stored = file.HistoryPath == null ? null : usage.FindFile(file.HistoryPath);
                    if (stored != null && FileFound != null)
                    {
                        stored.Versions.ForEach(v => FileFound(this, new ItemEventArgs<FileToDelete>(new FileToDelete(v))));
                    }
                }
            }
        }
    }
}
