using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.PlanHistory;

namespace TorbeRo.Backup.Engine.PostgreSQL
{
    /// <summary>
    /// The retention of a PostgreSQL plan: the backups (index versions) the plan's retention no longer keeps, and the
    /// versions of data files that no kept backup lists and that are older than the oldest kept backup.
    /// </summary>
    public class BackupFileInfoManager
    {
        private readonly BackupPostgreSQLPlan plan;
        private readonly UsageSnapshot usage;
        private CancelSource canceller;

        public BackupFileInfoManager(BackupPostgreSQLPlan plan, UsageSnapshot usage, FileScanner scanner, Mutex planLock)
        {
            this.plan = plan;
            this.usage = usage;
        }

        public void ExecuteCancelable(CancelSource cancelSource) { canceller = cancelSource; }

        public IEnumerable<FileToDelete> GetAges()
        {
            PostgreSQLBackupManager manager = PostgreSQLBackupManager.Create(null, usage);
            List<FileVersion> indexes = manager.GetIndexVersions();
            List<FileToDelete> result = new List<FileToDelete>();
            HashSet<string> listed = new HashSet<string>();
            DateTime oldestKept = DateTime.MaxValue;
            // Walks the index versions from the end, so the last one gets position 0 for the
            // retention rule. Cancellation is checked before each index.
            for (int i = indexes.Count - 1; i >= 0 && (canceller == null || !canceller.IsCanceled); i--)
            {
                if (!BackupRetention.IsKept(indexes.Count - 1 - i, indexes[i].ModifyDateUTC, plan))
                {
                    result.Add(new FileToDelete(indexes[i]));
                    continue;
                }
                // Ends up as the date of the kept index nearest the start of the list.
                oldestKept = indexes[i].ModifyDateUTC;
                foreach (PostgreSQLFile file in manager.Read(indexes[i]).Files)
                {
                    // A data version is identified by its history path plus modification ticks,
                    // joined with '|'.
                    listed.Add(file.HistoryPath + "|" + file.DateModifiedUTC.Ticks);
                }
            }
            string index = CloudLocationProvider.GetCopyTarget(true, CloudLocationProvider.GetIndexPrefix());
            // Only files under the root folder are considered, excluding the index file itself.
            foreach (TorbeRo.Backup.Engine.PlanHistory.File file in usage.GetFiles().Where(f => f.Path.StartsWith(CloudLocationProvider.RootFolder + "/") && f.Path != index))
            {
                // If no index was kept, oldestKept stays MaxValue and every unlisted version under
                // the root qualifies. Upload dates are compared with the kept index's modification
                // date.
                result.AddRange(file.Versions.Where(v => v.UploadDateUTC < oldestKept && !listed.Contains(v.HistoryPath + "|" + v.ModifyDateUTC.Ticks)).Select(v => new FileToDelete(v)));
            }
            return result;
        }
    }
}
