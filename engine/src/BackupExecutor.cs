using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.PlanHistory;
using TorbeRo.Backup.Engine.Status;
using TorbeRo.Base.StreamImpl;

/// <summary>
/// Backs up local files: walks the plan's items, applies its filter, and queues every file that
/// changed since its last stored version.
/// </summary>
public class BackupExecutor : ExecutorBase
{
    public BackupExecutor(IBackupFileSettings settings, FileScanner scanner, ICancelable cancelable, Mutex planLock, PlanStatus status)
        : base(settings, scanner, cancelable, planLock, status)
    {
    }

    public void AddProcessCompletedHandler(EventHandler<ItemEventArgs<BackupEntry>> handler) { AddItemHandler(handler); }

    /// <summary>
    /// Plan filters apply only when Settings is a Plan. Otherwise every file found is queued and no
    /// folder is skipped by name.
    /// </summary>
    public override void Scan(PlanItems items, PlanItems excludedItems, Guid planId)
    {
        TorbeRo.Backup.Engine.Plan.Plan plan = Settings as TorbeRo.Backup.Engine.Plan.Plan;
        // Exclusions are held as full paths and compared exactly and case-sensitively with the
        // full paths the walk builds. A null list excludes nothing.
        HashSet<string> excluded = new HashSet<string>((excludedItems ?? new PlanItems()).Select(i => Path.GetFullPath(i.Path)));
        foreach (PlanItem item in items)
        {
            string root = Path.GetFullPath(item.Path);
            if (System.IO.File.Exists(root))
            {
                // A file item is its own root.
                AddChecked(root, root, plan);
            }
            else if (Directory.Exists(root))
            {
                AddDirectory(root, root, HistoryPathHelper.GetHistoryPathFromLocal(root, null, null), true, excluded, plan);
            }
            else
            {
                // An item that is neither an existing file nor a folder counts one scan error, and
                // the remaining items still run.
                CountScanError();
            }
        }
        // Set after the last item, even when a stop cut the walk short.
        Count(s => s.SearchFinished = true);
    }

    /// <summary>
    /// Queues the changed files of the folder and its subfolders.
    /// </summary>
    public void AddDirectory(string root, string path, string key, bool recursive)
    {
        // No exclusions apply here. The filter and the skipped folders apply only if Settings is a
        // Plan.
        AddDirectory(root, path, key, recursive, new HashSet<string>(), Settings as TorbeRo.Backup.Engine.Plan.Plan);
    }

    private void AddDirectory(string root, string path, string key, bool recursive, HashSet<string> excluded, TorbeRo.Backup.Engine.Plan.Plan plan)
    {
        // Only access denial is caught here. It counts one scan error for the folder, and files
        // already queued from it stay queued.
        try
        {
            // Ordinal sorting keeps the queue order the same on every run, whatever order the file
            // system lists in.
            foreach (string file in Directory.GetFiles(path).OrderBy(f => f, StringComparer.Ordinal))
            {
                // A stop leaves this folder and its subfolders. Folders above still enter their
                // remaining subfolders, which return at their first file.
                if (IsStopped)
                {
                    return;
                }
                if (!excluded.Contains(file))
                {
                    AddChecked(root, file, plan);
                }
            }
            if (recursive)
            {
                foreach (string folder in Directory.GetDirectories(path).OrderBy(f => f, StringComparer.Ordinal))
                {
                    // Skipped folders are matched by their own name at any depth. An excluded or
                    // skipped folder drops its whole subtree.
                    if (!excluded.Contains(folder) && (plan == null || !plan.IsSkippedFolder(Path.GetFileName(folder))))
                    {
                        AddDirectory(root, folder, HistoryPathHelper.GetHistoryPathFromLocal(folder, null, null), true, excluded, plan);
                    }
                }
            }
        }
        catch (UnauthorizedAccessException)
        {
            CountScanError();
        }
    }

    private void AddChecked(string root, string file, TorbeRo.Backup.Engine.Plan.Plan plan)
    {
        // Without a plan, no file is filtered out.
        if (plan != null && !IsSelected(file, plan))
        {
            return;
        }
        // A read or access error on one file counts a scan error, and the walk goes on.
        try
        {
            // Each file is queued under its own history path and never forced.
            AddFile(root, file, HistoryPathHelper.GetHistoryPathFromLocal(file, null, null), false);
        }
        catch (IOException)
        {
            CountScanError();
        }
        catch (UnauthorizedAccessException)
        {
            CountScanError();
        }
    }

    /// <summary>
    /// The plan's filter: file masks to include or exclude, hidden and system files, and files modified before a date.
    /// </summary>
    private static bool IsSelected(string file, TorbeRo.Backup.Engine.Plan.Plan plan)
    {
        FileInfo info = new FileInfo(file);
        // Either attribute alone excludes the file, unless the filter includes hidden and system
        // files.
        if (!plan.BackupFilter.IncludeSystemAndHidden && (info.Attributes & (FileAttributes.Hidden | FileAttributes.System)) != 0)
        {
            return false;
        }
        // Files last written before the plan's cut-off are never taken, whatever the masks say.
        if (info.LastWriteTimeUtc < plan.GetRealBackupOnlyAfterUTC())
        {
            return false;
        }
        // With no masks, the attribute and date checks above still apply.
        if (plan.BackupFilter.FilterType == FilterTypes.ALL || plan.BackupFilter.Filters.Count == 0)
        {
            return true;
        }
        // Each mask is trimmed and matched against the whole file name only, ignoring case. *
        // matches any run of characters and ? matches one, so "*.log" becomes ^.*\.log$ and
        // matches "App.LOG".
        bool matches = plan.BackupFilter.Filters.Any(mask => Regex.IsMatch(info.Name, "^" + Regex.Escape(mask.Trim()).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase));
        // Any filter type other than Include keeps only the files that no mask matches.
        return plan.BackupFilter.FilterType == FilterTypes.Include ? matches : !matches;
    }

    /// <summary>
    /// Same count as GetFailedUploadCatalogsCount: both report scan errors.
    /// </summary>
    public int GetTransferErrorsCount() { return GetScanErrorCount(); }

    public int GetFailedOperationsCount() { return GetSkippedForSizeCount(); }

    // The uploads of single files (the SQL Server, PostgreSQL and Exchange runs).

    private EventHandler<ItemEventArgs<TorbeRo.Backup.Engine.Utils.UploadResult>> uploadHandlers;
    private int failedUploads;

    /// <summary>
    /// Remove does nothing, so a handler once added stays registered.
    /// </summary>
    public event EventHandler<ItemEventArgs<BackupEntry>> ItemAdded
    {
        add { AddItemHandler(value); }
        remove { }
    }

    /// <summary>
    /// Told of each file UploadFile(source, local, target, force) stored, or found stored unchanged.
    /// </summary>
    public void AddUploadCompleteHandler(EventHandler<ItemEventArgs<TorbeRo.Backup.Engine.Utils.UploadResult>> handler) { uploadHandlers += handler; }

    /// <summary>
    /// Uploads the file under the history path unless it is stored unchanged (force: whatever its history).
    /// </summary>
    public void UploadFile(string local, string historyPath, bool force)
    {
        // The local path serves as both the root and the file.
        AddFile(local, local, historyPath, force);
    }

    /// <summary>
    /// As UploadFile(local, target, force), telling the upload-complete handlers of the stored version (the one found
    /// unchanged too); source is the name they are told.
    /// </summary>
    public void UploadFile(string source, string local, string target, bool force)
    {
        FileInfo info = new FileInfo(local);
        TorbeRo.Backup.Engine.PlanHistory.File history = Scanner.GetHistory().FindFile(target);
        FileVersion last = history == null ? null : history.LastVersion;
        // Unchanged means the same write time to the tick and the same length. A file with no
        // history, or with force set, is always queued.
        if (!force && last != null && last.ModifyDateUTC == info.LastWriteTimeUtc && last.OriginalSize == info.Length)
        {
            // An unchanged file is reported with its stored version and not uploaded again.
            Uploaded(string.IsNullOrEmpty(source) ? local : source, last);
            return;
        }
        // The data is read from local. Source is only the name reported to the handlers.
        Queue(new UploadOperation(this, string.IsNullOrEmpty(source) ? local : source, target, info.LastWriteTimeUtc) { SourcePath = local, Length = info.Length });
    }

    /// <summary>
    /// Uploads a database file (read from its snapshot path) as the version of the backup's time.
    /// </summary>
    public void UploadDataFile(string snapshotPath, string historyPath, DateTime createdUtc, bool force)
    {
        // No unchanged check is made here. The file is always queued, and its version is dated
        // createdUtc rather than the snapshot's write time.
        Queue(new UploadOperation(this, snapshotPath, historyPath, createdUtc) { SourcePath = snapshotPath, Length = new FileInfo(snapshotPath).Length });
    }

    public int GetFailedUploadFilesCount() { return failedUploads; }

    public int GetFailedUploadCatalogsCount() { return GetScanErrorCount(); }

    /// <summary>
    /// A null version counts as a failed upload. The handlers are told either way.
    /// </summary>
    private void Uploaded(string source, FileVersion version)
    {
        if (version == null)
        {
            failedUploads++;
        }
        if (uploadHandlers != null)
        {
            uploadHandlers(this, new ItemEventArgs<TorbeRo.Backup.Engine.Utils.UploadResult>(new TorbeRo.Backup.Engine.Utils.UploadResult(source, version)));
        }
    }

    private class UploadOperation : ExchangeOperation
    {
        private readonly BackupExecutor executor;
        private readonly string source;

        public UploadOperation(BackupExecutor executor, string source, string historyPath, DateTime modifiedUtc)
            : base(executor.Scanner.GetHistory(), executor.Settings, historyPath, modifiedUtc)
        {
            this.executor = executor;
            this.source = source;
        }

        public override void Run()
        {
            base.Run();
            // Only a Completed run reports a stored version, looked up by the operation's modified
            // date. Any other kind reports null and counts as failed.
            executor.Uploaded(source, Kind == EngineEventKind.Completed ? executor.Scanner.GetHistory().FindFile(HistoryPath).GetVersionByDate(GetModifiedDateUtc()) : null);
        }
    }
}
