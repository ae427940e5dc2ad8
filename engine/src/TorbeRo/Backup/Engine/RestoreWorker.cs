using System;
using System.Linq;
using System.Threading;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.PlanHistory;
using TorbeRo.Backup.Engine.Status;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The transfer of a copy plan: the latest version of every file the source account holds under
    /// the plan's items (all of them when there are none; none in a folder the plan skips) that the
    /// plan's account lacks or holds older is queued for copying into it.
    /// </summary>
    public class RestoreWorker : ExecutorBase
    {
        private readonly BaseConnection source;

        public RestoreWorker(BaseConnection source, BaseGarneVioPlan plan, FileScanner scanner, CancelSource cancelable, Mutex planLock, PlanStatus status)
            : base(plan, scanner, cancelable, planLock, status)
        {
            this.source = source;
        }

        public override void A(PlanItems items, PlanItems excludedItems, Guid planId)
        {
            FileScanner sourceScanner = new FileScanner(source, false, true);
            string[] roots = items.Select(i => HistoryPathHelper.GetHistoryPathFromLocal(i.Path, null, null)).ToArray();
            string[] excluded = (excludedItems ?? new PlanItems()).Select(i => HistoryPathHelper.GetHistoryPathFromLocal(i.Path, null, null)).ToArray();
            string password = ApplicationConfig.A().a().AdvancedOptions.DecryptionPassword;
            foreach (TorbeRo.Backup.Engine.PlanHistory.File file in sourceScanner.B().GetFiles())
            {
                FileVersion last = file.LastVersion;
                if (IsStopped || last == null || file.DeletedUtc != null || (roots.Length > 0 && !roots.Any(r => IsUnder(file.Path, r))) || excluded.Any(r => IsUnder(file.Path, r))
                    || IsInSkippedFolder(file.Path, roots.FirstOrDefault(r => IsUnder(file.Path, r)) ?? string.Empty))
                {
                    continue;
                }
                Count(s => s.ScannedFileCount++);
                TorbeRo.Backup.Engine.PlanHistory.File copy = Scanner.B().FindFile(file.Path);
                if (copy != null && copy.LastVersion != null && copy.LastVersion.ModifyDateUTC >= last.ModifyDateUTC)
                {
                    continue;
                }
                ExchangeOperation entry = new ExchangeOperation(Scanner.B(), Settings, file.Path, last.ModifyDateUTC);
                entry.SourceVersion = last;
                entry.SourcePassword = password;
                entry.Length = last.OriginalSize ?? last.CompressedSize;
                Queue(entry);
            }
            Count(s => s.SearchFinished = true);
        }

        /// <summary>
        /// Whether a folder of the path below the root is one the plan skips.
        /// </summary>
        private bool IsInSkippedFolder(string path, string root)
        {
            string[] folders = path.Substring(root.Length).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            return folders.Take(folders.Length - 1).Any(((BaseGarneVioPlan)Settings).IsSkippedFolder);
        }

        private static bool IsUnder(string path, string root)
        {
            return path == root || path.StartsWith(root + "/", StringComparison.Ordinal);
        }
    }
}
