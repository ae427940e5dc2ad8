using System;
using System.Collections.Generic;
using System.IO;
using TorbeRo.Backup.BackupService;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.PlanHistory;
using TorbeRo.Backup.Engine.Properties;
using TorbeRo.Backup.Engine.Status;
using TorbeRo.Backup.Engine.Status.Error;
using TorbeRo.Backup.Engine.Utils.Report;
using TorbeRo.Backup.MSSQL;

/// <summary>
/// Restores SQL Server databases from their stored backups: for each database of the plan the chain of the point in
/// time (full, differential, logs) is fetched and restored into the instance (RestoreDatabasePlan), or its files are
/// written into a folder (RestoreDatabaseFilesPlan).
/// </summary>
internal class RestoreDatabase : PlanRunner
{
    private readonly IRestoreDatabasePlan databasePlan;
    private int failed;

    public RestoreDatabase(IRestoreDatabasePlan plan)
        : base((BasePlan)plan)
    {
        databasePlan = plan;
        // The status is created and saved as Started in the constructor, before Execute runs.
        SetStatus(new PlanStatus(Plan.ID));
        GetStatus().Save(ExecutionStatus.Started);
    }

    protected override void Execute()
    {
        PrepareSync(false);
        HistoryManager history = HistoryManager.Get(Connection, true);
        string password = ((BaseRestorePlan)Plan).EncryptionPassword;
        foreach (TorbeRo.Backup.Engine.Plan.RestoreDatabase database in databasePlan.Databases)
        {
            // This check sits outside the try, so an interruption ends the whole run instead of
            // counting as a failed database.
            ThrowIfInterrupted();
            GetStatus().Description = database.DatabaseName;
            GetStatus().Save(ExecutionStatus.Processing);
            InstanceHistory instance = history.Get(database.InstanceName);
            DatabaseHistory backups = instance == null ? null : instance.Get(database.DatabaseName);
            // A missing instance or database gives an empty chain, which the try turns into the
            // no-matching-version error for this database only.
            List<DatabaseBackupFile> chain = backups == null ? new List<DatabaseBackupFile>() : backups.GetRestoreChain(databasePlan.PointInTime);
            // Each database gets its own temporary folder, which finally deletes whether the
            // restore worked or not.
            string folder = Path.Combine(Path.GetTempPath(), "TorbeRo.Restore." + Guid.NewGuid().ToString("N"));
            try
            {
                if (chain.Count == 0)
                {
                    throw new InvalidOperationException(BaseConnection.ErrorMessages.strErrorNoMatchingBackupVersionsFound);
                }
                List<string> files = new List<string>();
                foreach (DatabaseBackupFile file in chain)
                {
                    FileVersion version = Usage.FindFile(file.HistoryPath).LastVersion;
                    string packed = Path.Combine(folder, "packed");
                    string local = Path.Combine(folder, Path.GetFileName(file.HistoryPath));
                    Directory.CreateDirectory(folder);
                    // Every chain file is fetched to the same "packed" path and deleted after
                    // unpacking, so only the unpacked files accumulate.
                    Usage.Storage.Get(version.Key, packed);
                    StoredObjectFormat.Unpack(packed, local, version.IsCompressed, version.IsEncrypted, password);
                    System.IO.File.Delete(packed);
                    files.Add(local);
                    GetStatus().UploadedFileCount++;
                    // This grows by the stored, compressed size, not the restored size.
                    GetStatus().UploadedFileSize += version.CompressedSize;
                }
                RestoreDatabaseFilesPlan filesPlan = Plan as RestoreDatabaseFilesPlan;
                if (filesPlan != null)
                {
                    string target = filesPlan.CreateFolderForEachDatabase ? Path.Combine(filesPlan.Destination, database.DatabaseName) : filesPlan.Destination;
                    Directory.CreateDirectory(target);
                    // Existing files of the same name in the destination are overwritten.
                    files.ForEach(f => System.IO.File.Copy(f, Path.Combine(target, Path.GetFileName(f)), true));
                    // Skips the SQL Server restore; finally still removes the temporary folder.
                    continue;
                }
                RestoreDatabasePlan restorePlan = (RestoreDatabasePlan)Plan;
                // An empty destination instance restores into the instance the backup came from.
                ServerConnection server = new ServerConnection(string.IsNullOrEmpty(restorePlan.DestinationInstanceName) ? database.InstanceName : restorePlan.DestinationInstanceName);
                server.IsWindowsAuthentication = restorePlan.WindowsAuthentication;
                server.Login = restorePlan.UserName;
                server.Password = restorePlan.Password;
                server.RestoreDatabase(database.DatabaseName, files, restorePlan.Overwrite, restorePlan.DataPath, restorePlan.LogPath);
            }
            catch (Exception e)
            {
                // The failure is counted and the loop goes on with the next database.
                failed++;
                GetStatus().FailedFileCount++;
                Log2.Error(e.Message, e);
                ErrorReporter.Add(new ErrorEvent(Connection, e.Message, OperationTypes.Download, database.DatabaseName, 0L, Plan.ID, DateTime.Now, 0));
            }
            finally
            {
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }
        GetStatus().Description = string.Empty;
    }

    protected override ExecutionStatus ComputeExecutionStatus(bool log, out BaseError error)
    {
        if (failed > 0)
        {
            // Any failed database makes the run Error with the count; the base status is then not
            // consulted.
            error = new RestoreError(string.Format(Resources.strRestoreError, failed));
            return ExecutionStatus.Error;
        }
        return base.ComputeExecutionStatus(log, out error);
    }
}
