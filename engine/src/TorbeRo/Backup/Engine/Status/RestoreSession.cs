using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TorbeRo.Backup.BackupService;
using TorbeRo.Backup.Engine.Cloud;
using TorbeRo.Backup.Engine.PlanHistory;
using TorbeRo.Backup.Engine.Utils.Report;

namespace TorbeRo.Backup.Engine.Status
{
    /// <summary>
    /// A restore: the versions chosen (by filter, by version, or with a folder of their own) are
    /// fetched from their account, unpacked and written under Destination (keeping their history
    /// path) or back at their first place. Each file gives a download record; a failed one carries
    /// its error.
    /// </summary>
    public class RestoreSession : IDisposable
    {
        private readonly Guid planId;
        /// <summary>
        /// Each version with its explicit target. A null target is worked out by GetTarget when the
        /// file is restored.
        /// </summary>
        private readonly List<KeyValuePair<FileVersion, string>> items = new List<KeyValuePair<FileVersion, string>>();
        private readonly List<BackupEntry> errors = new List<BackupEntry>();
        private readonly List<FileFilter> filters = new List<FileFilter>();
        private PlanStatus status;
        private string password;
        private bool cancelled;
        /// <summary>
        /// Only ever set, never cleared: once anything was missing it stays so.
        /// </summary>
        private bool missing;
        private int writeFailures;

        public RestoreSession(Guid planId)
        {
            this.planId = planId;
        }

        public string Destination { get; set; }
        public bool RenameExistingFiles { get; set; }

        /// <summary>
        /// Overwrite an existing file only with a newer version.
        /// </summary>
        public bool OverrideExisting { get; set; }
        public bool RestoreToCurrentPath { get; set; }
        public DateTime PointInTime { get; set; }
        public bool SkipExisting { get; set; }

        public void SetStatus(PlanStatus planStatus) { status = planStatus; }

        public void SetPassword(string decryptionPassword) { password = decryptionPassword; }

        public void Cancel() { cancelled = true; }

        /// <summary>
        /// The files whose download failed.
        /// </summary>
        public BackupEntry[] GetFailedEntries() { return errors.ToArray(); }

        /// <summary>
        /// Files that could not be written at the destination.
        /// </summary>
        public int GetWriteFailureCount() { return writeFailures; }

        /// <summary>
        /// Whether something asked for was not in the storage.
        /// </summary>
        public bool IsAnythingMissing() { return missing; }

        public void DescriptionOnLastItem(bool notFound) { missing |= notFound; }

        public void SetItems(List<BackupFileBase> versions)
        {
            // Entries that are not FileVersion are dropped here, so the cast in Add cannot fail
            // for them.
            versions.OfType<FileVersion>().ToList().ForEach(v => Add(v, null, null));
        }

        public void SetItems(List<IDestinationObject> versions)
        {
            versions.OfType<FileVersion>().ToList().ForEach(v => Add(v, null, null));
        }

        /// <summary>
        /// The version goes to the folder under destination (null: the restore's own target).
        /// </summary>
        public void Add(BackupFileBase version, string destination, string relativeFolder)
        {
            // Any other kind of BackupFileBase throws InvalidCastException.
            FileVersion file = (FileVersion)version;
            // Example: destination "D:\R", folder "docs" and history path "C/Users/a.txt" give
            // "D:\R\docs\a.txt". A null folder puts the file straight under destination.
            string target = destination == null ? null : Path.Combine(Path.Combine(destination, relativeFolder ?? string.Empty), Path.GetFileName(file.HistoryPath));
            items.Add(new KeyValuePair<FileVersion, string>(file, target));
        }

        /// <summary>
        /// Every file under the filter's paths, at the version of the point in time (the latest when none is set);
        /// the versions are chosen in Prepare, with the point in time the run has set by then.
        /// </summary>
        public void Add(FileFilter filter)
        {
            filters.Add(filter);
        }

        private void Choose(FileFilter filter)
        {
            foreach (string local in filter.BrowseTo)
            {
                string root = HistoryPathHelper.GetHistoryPathFromLocal(local, null, null);
                bool found = false;
                foreach (TorbeRo.Backup.Engine.PlanHistory.File file in filter.Scanner.GetHistory().GetFiles())
                {
                    // The "/" suffix keeps root "C/a" from matching "C/ab", while "C/a" itself and
                    // everything below it still match.
                    if (file.Path != root && !file.Path.StartsWith(root + "/", StringComparison.Ordinal))
                    {
                        continue;
                    }
                    // Takes the last version in list order uploaded at or before the point in
                    // time. An unset PointInTime (MinValue) takes the last one.
                    FileVersion version = file.Versions.LastOrDefault(v => PointInTime <= DateTime.MinValue || v.UploadDateUTC <= PointInTime.ToUniversalTime());
                    if (version != null)
                    {
                        items.Add(new KeyValuePair<FileVersion, string>(version, null));
                        found = true;
                    }
                }
                // A browse path with no version at all marks the restore as missing something.
                missing |= !found;
            }
        }

        /// <summary>
        /// Performs the restore.
        /// </summary>
        public void Prepare()
        {
            filters.ForEach(Choose);
            // Cleared so that a second Prepare does not add the same versions again.
            filters.Clear();
            // Totals are counted for every item up front, so files later skipped or left out by a
            // cancel still count in FileCount and DataSize.
            foreach (FileVersion version in items.Select(i => i.Key))
            {
                Count(s => { s.FileCount++; s.ScannedFileCount++; s.DataSize += version.OriginalSize ?? version.CompressedSize; });
            }
            foreach (KeyValuePair<FileVersion, string> item in items)
            {
                // Cancel is checked only between files; the file in progress finishes.
                if (cancelled)
                {
                    return;
                }
                Restore(item.Key, item.Value ?? GetTarget(item.Key));
            }
        }

        private string GetTarget(FileVersion version)
        {
            string local = HistoryPathHelper.GetLocalPathFromHistory(version.HistoryPath);
            if (RestoreToCurrentPath || string.IsNullOrEmpty(Destination))
            {
                return local;
            }
            // Example: Destination "D:\R" and history path "C/Users/a.txt" give
            // "D:\R\C\Users\a.txt" on Windows.
            return Path.Combine(Destination, version.HistoryPath.Replace('/', Path.DirectorySeparatorChar));
        }

        private void Restore(FileVersion version, string target)
        {
            BackupEntry entry = new BackupEntry();
            entry.HistoryPath = version.HistoryPath;
            entry.SourcePath = target;
            // SkipExisting skips any existing file. OverrideExisting skips a file at least as new
            // as the version. A skipped file gets no record and no count.
            if (System.IO.File.Exists(target) && (SkipExisting || (OverrideExisting && System.IO.File.GetLastWriteTimeUtc(target) >= version.ModifyDateUTC)))
            {
                return;
            }
            // GetTempFileName creates the file, so every path below deletes it.
            string unpacked = Path.GetTempFileName();
            try
            {
                entry.TransferredSize = DifferentialVersion.Fetch(version, password, unpacked);
            }
            catch (Exception e)
            {
                // Only download failures go into errors. Write failures below are counted in
                // writeFailures instead.
                entry.Error = e;
                entry.Kind = EngineEventKind.Error;
                errors.Add(entry);
                Count(s => s.FailedFileCount++);
                Record(version, e.Message);
                Delete(unpacked);
                return;
            }
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                if (System.IO.File.Exists(target) && RenameExistingFiles)
                {
                    System.IO.File.Move(target, target + "." + DateTime.Now.ToString("yyyyMMddHHmmss") + ".old");
                }
                // Overwrite is needed when an existing file was neither skipped nor renamed.
                System.IO.File.Copy(unpacked, target, true);
                // Stamping the version's time lets a later OverrideExisting run see the file as
                // current and skip it.
                System.IO.File.SetLastWriteTimeUtc(target, version.ModifyDateUTC);
                Count(s => { s.UploadedFileCount++; s.UploadedFileSize += entry.TransferredSize; s.LastFile = target; });
                Record(version, null);
            }
            catch (Exception e)
            {
                writeFailures++;
                Count(s => s.FailedFileCount++);
                Record(version, e.Message);
            }
            finally
            {
                Delete(unpacked);
            }
        }

        private void Record(FileVersion version, string error)
        {
            ErrorReporter.Add(new ErrorEvent(EngineSettings.Instance.GetAccountByID(version.AccountID), error, OperationTypes.Download, version.HistoryPath,
                version.CompressedSize, planId, version.ModifyDateUTC, 0));
        }

        /// <summary>
        /// Changes run under a lock on the status object. With no status set they are dropped.
        /// </summary>
        private void Count(Action<PlanStatus> change)
        {
            if (status != null)
            {
                lock (status)
                {
                    change(status);
                }
            }
        }

        private static void Delete(params string[] files)
        {
            foreach (string file in files)
            {
                System.IO.File.Delete(file);
            }
        }

        public void Dispose()
        {
        }
    }
}
