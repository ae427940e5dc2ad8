using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using TorbeRo.Backup.Engine.Cloud;

namespace TorbeRo.Backup.Engine.PlanHistory
{
    /// <summary>
    /// The retention of a file backup plan: a file found deleted at its source (under the plan's
    /// items) is marked deleted; when the plan deletes such files, its versions go once the plan's
    /// delay (days) has passed, and until then it is kept as a delayed item. The versions of the other
    /// files go by BackupRetention: the number of versions and their age that the plan keeps, or the
    /// engine's defaults when the plan uses them; a full version that a kept differential version is built on stays.
    /// </summary>
    public class FileCleanupPlanner : DeleteTaskBase
    {
        private readonly TorbeRo.Backup.Engine.Plan.Plan plan;
        private readonly FileScanner scanner;
        private readonly Mutex planLock;

        public FileCleanupPlanner(TorbeRo.Backup.Engine.Plan.Plan plan, FileScanner scanner, Mutex planLock)
        {
            this.plan = plan;
            this.scanner = scanner;
            this.planLock = planLock;
        }

        public override IEnumerable<FileToDelete> GetFilesToDelete()
        {
            string[] roots = plan.Items.Select(i => HistoryPathHelper.GetHistoryPathFromLocal(Path.GetFullPath(i.Path), null, null)).ToArray();
            foreach (File file in scanner.GetHistory().GetFiles())
            {
                if (Canceller != null && Canceller.IsCanceled)
                {
                    yield break;
                }
                if (!roots.Any(r => file.Path == r || file.Path.StartsWith(r + "/", StringComparison.Ordinal)))
                {
                    continue;
                }
                string local = HistoryPathHelper.GetLocalPathFromHistory(file.Path);
                if (!System.IO.File.Exists(local))
                {
                    scanner.GetHistory().MarkDeleted(file, true);
                    if (plan.DeleteCloudVersionIfDeletedLocally)
                    {
                        DelayedPurgeItem item = new DelayedPurgeItem(file.Path, file.DeletedUtc.Value);
                        int days = item.GetDaysLeft(plan.ActualRetentionDelay);
                        if (days > 0)
                        {
                            Delayed.Add(item);
                            DaysLeft = Math.Min(DaysLeft, days);
                            continue;
                        }
                        foreach (FileToDelete version in GetVersionsToDelete(file, false))
                        {
                            yield return version;
                        }
                        continue;
                    }
                }
                // From the newest: a full version stays while a kept differential version after it is built on it.
                bool fullNeeded = false;
                for (int i = file.Versions.Count - 1; i >= 0; i--)
                {
                    bool differential = StoredObjectFormat.IsDifferential(file.Versions[i].Key);
                    bool kept = BackupRetention.IsKept(file.Versions.Count - 1 - i, file.Versions[i].ModifyDateUTC, plan, false) || (fullNeeded && !differential);
                    fullNeeded = differential && (fullNeeded || kept);
                    if (!kept)
                    {
                        yield return new FileToDelete(file.Versions[i]);
                    }
                }
            }
        }

        /// <summary>
        /// The versions of the file to delete: all of them, or all but the last when keepLast.
        /// </summary>
        public IEnumerable<FileToDelete> GetVersionsToDelete(File file, bool keepLast)
        {
            int count = keepLast ? file.Versions.Count - 1 : file.Versions.Count;
            return file.Versions.Take(Math.Max(count, 0)).Select(v => new FileToDelete(v)).ToList();
        }
    }
}
