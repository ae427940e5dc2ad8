using System;
using System.Collections.Generic;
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
    /// the plan's items (all of them when there are none; none in a folder the plan skips below the items,
    /// or below the folder holding all the copied data) that the plan's account lacks or holds older is
    /// queued for copying into it.
    /// </summary>
    public class RestoreWorker : ExecutorBase
    {
        private readonly BaseConnection source;

        public RestoreWorker(BaseConnection source, BaseGarneVioPlan plan, FileScanner scanner, CancelSource cancelable, Mutex planLock, PlanStatus status)
            : base(plan, scanner, cancelable, planLock, status)
        {
            this.source = source;
        }

        public override void Scan(PlanItems items, PlanItems excludedItems, Guid planId)
        {
            FileScanner sourceScanner = new FileScanner(source, false, true);
            string[] roots = items.Select(i => HistoryPathHelper.GetHistoryPathFromLocal(i.Path, null, null)).ToArray();
            string[] excluded = (excludedItems ?? new PlanItems()).Select(i => HistoryPathHelper.GetHistoryPathFromLocal(i.Path, null, null)).ToArray();
            string password = ApplicationConfig.GetInstance().GetEngineSettings().AdvancedOptions.DecryptionPassword;
            List<TorbeRo.Backup.Engine.PlanHistory.File> files = sourceScanner.GetHistory().GetFiles();
            // With no items, the copied data (beside the product's own folders) begins at the deepest folder that holds all of it.
            string top = files.Where(f => f.LastVersion != null && f.DeletedUtc == null && !HistoryPathHelper.IsCustomPath(f.Path) && !excluded.Any(r => IsUnder(f.Path, r)))
                .Select(f => f.Path.Substring(0, Math.Max(f.Path.LastIndexOf('/'), 0))).Aggregate((string)null, (a, b) => a == null ? b : CommonFolder(a, b)) ?? string.Empty;
            foreach (TorbeRo.Backup.Engine.PlanHistory.File file in files)
            {
                FileVersion last = file.LastVersion;
                string root = roots.FirstOrDefault(r => IsUnder(file.Path, r)) ?? (IsUnder(file.Path, top) ? top : string.Empty);
                if (IsStopped || last == null || file.DeletedUtc != null || (roots.Length > 0 && !roots.Any(r => IsUnder(file.Path, r))) || excluded.Any(r => IsUnder(file.Path, r))
                    || ((BaseGarneVioPlan)Settings).IsInSkippedFolder(file.Path.Substring(root.Length), '/'))
                {
                    continue;
                }
                Count(s => s.ScannedFileCount++);
                TorbeRo.Backup.Engine.PlanHistory.File copy = Scanner.GetHistory().FindFile(file.Path);
                if (copy != null && copy.LastVersion != null && copy.LastVersion.ModifyDateUTC >= last.ModifyDateUTC)
                {
                    continue;
                }
                ExchangeOperation entry = new ExchangeOperation(Scanner.GetHistory(), Settings, file.Path, last.ModifyDateUTC);
                entry.SourceVersion = last;
                entry.SourcePassword = password;
                entry.Length = last.OriginalSize ?? last.CompressedSize;
                Queue(entry);
            }
            Count(s => s.SearchFinished = true);
        }

        private static string CommonFolder(string a, string b)
        {
            while (a.Length > 0 && !IsUnder(b, a))
            {
                a = a.Substring(0, Math.Max(a.LastIndexOf('/'), 0));
            }
            return a;
        }

        private static bool IsUnder(string path, string root)
        {
            return path == root || path.StartsWith(root + "/", StringComparison.Ordinal);
        }
    }
}
