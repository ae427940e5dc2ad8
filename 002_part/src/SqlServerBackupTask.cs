/*
 * Runs one SQL Server backup plan against a single instance. Execute connects with Windows or SQL
 * login, picks the databases, and handles each in turn: it settles the backup type and deals with
 * earlier files still waiting for upload. It then writes a new local backup file, records it in
 * Usage and passes a DatabaseBackupEntry to CheckItemSize. After the loop it starts the copiers
 * and, if not interrupted, plans and runs deletion of old files. Counters and flags set during
 * Execute are later read by LogVersionInfo, ComputeExecutionStatus and OnFinished to log, set the
 * final status and notify. Interrupt cancels the _cancelToken that every BackupDatabase call
 * receives, and the nested ErrorCounter sorts error entries into three counts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using TorbeRo.Backup.BackupService;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.PlanHistory;
using TorbeRo.Backup.Engine.Properties;
using TorbeRo.Backup.Engine.Status;
using TorbeRo.Backup.Engine.Status.Error;
using TorbeRo.Backup.Engine.Utils;
using TorbeRo.Backup.Engine.Utils.Report;
using TorbeRo.Backup.Engine.WebService;
using TorbeRo.Backup.MSSQL;
using TorbeRo.Backup.MSSQL.Exceptions;
using TorbeRo.Base;
using TorbeRo.Base.StreamImpl;
using Messages = LogMessages.Messages;

/// <summary>
/// Fields set while Execute runs are read afterwards by LogVersionInfo, ComputeExecutionStatus and
/// OnFinished, so their values reflect only what Execute reached before it returned or threw.
/// </summary>
internal class SqlServerBackupTask : BackupTaskBase
{
    #region Fields

    /// <summary>
    /// Same plan object the base receives, kept with its SQL-specific type for instance name,
    /// login, selection and compression settings.
    /// </summary>
    private readonly BackupDatabasePlan _databasePlan;
    /// <summary>
    /// Incremented once per new backup file that exists on disk after BackupDatabase and has been
    /// added to Usage; it counts files produced, not files whose upload finished.
    /// </summary>
    private int _uploadedDataCount;
    /// <summary>
    /// Incremented only for exceptions other than InvalidDatabaseStateException and
    /// InvalidRecoveryModelException; any non-zero value makes ComputeExecutionStatus return
    /// Failed.
    /// </summary>
    private int _exceptedDatabaseCount;
    /// <summary>
    /// Counts databases that passed the skip checks in Execute, including ones that later fail;
    /// reported as DatabasesScanned.
    /// </summary>
    private int _databaseCount;

    #endregion

    #region Properties

    /// <summary>
    /// Filled from the connection early in Execute; stays empty if connecting throws first, and is
    /// then logged and reported empty.
    /// </summary>
    private string _instanceVersion = String.Empty;
    private string _sqlServerVersion = String.Empty;
    /// <summary>
    /// Set when a name in a Specific selection is not on the instance; ComputeExecutionStatus
    /// checks it before all other conditions.
    /// </summary>
    private bool _isAnyDatabaseNotFound;
    /// <summary>
    /// One token shared by BackupDatabase calls, the progress handler and Interrupt, so cancelling
    /// it stops the database backup in progress.
    /// </summary>
    private readonly CancelToken _cancelToken = new CancelTokenImpl();

    /// <summary>
    /// Backup type requested for the SQL Server databases
    /// </summary>
    public BackupType CurrentBackupType { get; set; }

    #endregion

    /// <summary>
    /// Create new instance of <see cref="SqlServerBackupTask"/>
    /// </summary>
    /// <param name="plan">Sql Server plan info</param>
    public SqlServerBackupTask(BackupDatabasePlan plan)
        : base(plan)
    {
        _databasePlan = plan;
        // Status is saved as Connecting as soon as the task exists, before Execute opens any
        // connection.
        GetStatus().Save(ExecutionStatus.Connecting);
    }

    protected override void LogConnectionDetails()
    {
        // save general Sql Server plan options
        base.LogConnectionDetails();

        // Logs the plan's instance name and selection settings.
        Log2.Write(Messages.PlanInstanceName(), _databasePlan.InstanceName);
        Log2.Write(Messages.PlanSelectDatabase(), _databasePlan.DatabaseSelectionType);
        if (_databasePlan.DatabaseSelectionType == DatabaseSelectionType.Specific)
        {
            // The database list is logged only for a Specific selection, because the other
            // selection types read names from the server.
            Log2.Write(Messages.PlanDatabases(), string.Join(Messages.Comma(), _databasePlan.Databases.ToArray()));
        }
        Log2.Write(Messages.PlanAuthentication(), _databasePlan.WindowsAuthentication ? Messages.WindowsAuthentication() : Messages.SqlAuthentication());
        // The login name is logged only for SQL authentication; the password is not written here.
        if (!_databasePlan.WindowsAuthentication)
        {
            Log2.Write(Messages.PlanSqlLogin(), _databasePlan.UserName);
        }
        // Logs the requested type; the type actually used per database may be promoted to Full
        // inside Execute.
        Log2.Write(Messages.PlanBackupType(), CurrentBackupType);
        Log2.Write(Messages.PlanVerify(), _databasePlan.Verify);
    }

    protected override void LogVersionInfo()
    {
        // Any exception while writing these summary lines is logged and swallowed so it cannot
        // escape the caller.
        try
        {
            base.LogVersionInfo();

            // Uses the versions and file count gathered in Execute; a run that failed early logs
            // empty versions and zero.
            Log2.Write(Messages.SaveSectionMSSQLDescr(), _instanceVersion, _sqlServerVersion, _uploadedDataCount);
            if (_exceptedDatabaseCount > 0)
            {
                Log2.Write(Messages.SaveSectionMSSQLExceptedDatabase(), _exceptedDatabaseCount);
            }
            Log2.Write(Messages.SaveSectionMSSQLDatabases(), GetStatus().TotalUploadedFileCount, SizeFormatter.Format(GetStatus().TotalUploadedFileSize), GetStatus().TotalDeletedFileCount, GetStatus().TotalFailedFileCount);
        }
        catch (Exception e)
        {
            Log2.WriteError(Messages.ErrorSaveExecution(), e);
        }
    }

    /// <summary>
    /// Connects, selects databases, backs each one up locally and queues it for upload, then waits
    /// for copying and runs cleanup; each phase checks InterruptReason so an interrupt stops
    /// further work.
    /// </summary>
    protected override void Execute()
    {
        PrepareSync(true);
        var instance = new ServerConnection(_databasePlan.InstanceName);
        instance.IsWindowsAuthentication = _databasePlan.WindowsAuthentication;

        // Login and password are set only for SQL authentication; with Windows authentication the
        // plan credentials are ignored.
        if (!instance.IsWindowsAuthentication)
        {
            instance.Login = _databasePlan.UserName;
            instance.Password = _databasePlan.Password;
        }

        // Both version calls run before any database is listed, so a connection failure throws out
        // of Execute before any database is handled.
        _instanceVersion = instance.GetInstanceVersion().ToString();
        _sqlServerVersion = instance.GetSqlServerVersion().ToString();

        var databases = new List<DatabaseInfo>();
        switch (_databasePlan.DatabaseSelectionType)
        {
            case DatabaseSelectionType.AllDatabases:
                databases.AddRange(instance.GetDatabases());
                break;
            case DatabaseSelectionType.UserDatabases:
                // User databases are those with IsSystem false, system databases those with
                // IsSystem true; AllDatabases takes the list unfiltered.
                databases.AddRange(instance.GetDatabases().FindAll(d => !d.IsSystem));
                break;
            case DatabaseSelectionType.SystemDatabases:
                databases.AddRange(instance.GetDatabases().FindAll(d => d.IsSystem));
                break;
            case DatabaseSelectionType.Specific:
                foreach (var dbName in _databasePlan.Databases)
                {
                    // Matching is ordinal and therefore case-sensitive, and the list is fetched
                    // again for every name; a missing name is logged, reported and flagged while
                    // the loop goes on with the others.
                    var database = instance.GetDatabases().Find(d => string.CompareOrdinal(d.Name, dbName) == 0);
                    if (database != null)
                        databases.Add(database);
                    else
                    {
                        Log2.WriteError(Messages.DatabaseNotFound(), dbName);
                        ErrorReporter.Report(new ErrorEvent(Connection, Resources.strErrorDatabaseNotFound, OperationTypes.MSSQLBackup, dbName, 0L, _databasePlan.ID, DateTime.Now, 0));
                        _isAnyDatabaseNotFound = true;
                    }
                }
                break;
            default:
                // Any selection value not handled above stops the run with an exception before any
                // backup.
                throw new ArgumentOutOfRangeException();
        }

        // Captured by the progress handler and updated per database, so the status text names the
        // database being backed up.
        var currentDatabase = String.Empty;
        var progressChanged = new EventHandler<ProgressInfo>((obj, args) =>
        {
            GetStatus().Description = String.Format(Resources.strBackupDatabase, currentDatabase, args.Progress);
            GetStatus().Save(ExecutionStatus.Processing);
        });

        _cancelToken.ProgressChanged += progressChanged;

        Session = new ProgressReporter(_databasePlan.ID, Usage, GetStatus());
        var copyOptions = CreateBackupOptions();

        // The copy pipeline compresses only when the server cannot do it itself. For example, with
        // the plan asking for compression and the server supporting it, this is false and true is
        // passed to BackupDatabase, so a file is never compressed twice.
        copyOptions.UseCompression = !instance.SupportsCompression && _databasePlan.UseCompression;
        // Per-database files are copied as simple items; the flag is switched off again before the
        // plan itself is saved.
        copyOptions.IsSimple = true;

        Connection.SetBackupOptions(true, copyOptions);

        //Connect or create storage
        EngineSettings.Instance.FindShareAndConnect(EngineSettings.Instance.MSSQLLocalFolder);

        // History is read once per run; the instance entry may be null on a first run, which every
        // later use checks.
        var info = HistoryManager.Get(Connection, true);
        var planDbBackupHistory = info.Get(_databasePlan.InstanceName);

        // Process all selected instance databases
        foreach (var database in databases)
        {
            // Checked at the top of each pass, so an interrupt stops before the next database
            // rather than within it.
            if (InterruptReason != EngineInterruptedReason.None) break;

            // Taken before any other step and used as the new file's time, its name and the time
            // on any error entry for this database.
            var startTime = SizeFormatter.ToBackupTime(DateTime.UtcNow);
            // A cancelled token also ends the loop, covering cancellation that happens without an
            // interrupt reason.
            if (_cancelToken.Cancelled)
            {
                break;
            }
            // Databases with this name are never backed up and are not counted in _databaseCount.
            if (string.CompareOrdinal(database.Name, Messages.SkippedDatabaseName()) == 0)
            {
                continue;
            }

            currentDatabase = database.Name;
            // Local copy of the requested type, so promoting one database to Full does not change
            // the type for the others.
            BackupType type = CurrentBackupType;
            try
            {
                /*
                    Get last full database 
                */
                DatabaseHistory backupsInfo = null;
                if (planDbBackupHistory != null)
                {
                    backupsInfo = planDbBackupHistory.Get(currentDatabase);
                }

                DateTime lastFullBackupTime = DateTime.MinValue;

                // A differential or log backup needs an earlier full one. With no history the type
                // becomes Full; otherwise the latest Time among the history entries is kept. For
                // example, entries at 01:00 and 05:00 give 05:00.
                if (type != BackupType.Full)
                {
                    if (backupsInfo == null || backupsInfo.Backups.Count == 0)
                    {
                        Log2.Write(Messages.CanNotFindLastFullBackup(), currentDatabase);
                        type = BackupType.Full;
                    }
                    else
                    {
                        //Get last full DB backup time
                        foreach (var backupTime in backupsInfo.Backups)
                        {
                            if (backupTime.Time > lastFullBackupTime)
                            {
                                lastFullBackupTime = backupTime.Time;
                            }
                        }
                    }
                }

                // Checked after any promotion, so a database with this name is skipped for
                // non-full runs only while it still has history; a promoted one is backed up as
                // Full.
                if (type != BackupType.Full && string.CompareOrdinal(database.Name, Messages.FullOnlyDatabaseName()) == 0)
                {
                    continue;
                }
                _databaseCount++;

                // Looks for files from earlier runs whose status is still waiting for upload and
                // tries to queue them again before making a new one.
                if (backupsInfo != null)
                {
                    foreach (var backupTime in backupsInfo.Backups)
                    {
                        foreach (var dbFileInfo in backupTime.GetFiles())
                        {
                            if (dbFileInfo.Status != MSSQLBackupFileStatus.WaintingForUploading) continue;

                            Log2.WriteWarning(Messages.RestoreNotUploadedBackup(), dbFileInfo.HistoryPath, dbFileInfo.Time,
                                dbFileInfo.Type);

                            // The local path is rebuilt from database name, file type and file
                            // time, so the leftover file must still sit in the instance folder
                            // under that exact name.
                            var localPath = PathHelper.Combine(EngineSettings.Instance.GetMSSQLLocalFolder(_databasePlan.InstanceName),
                                BackupFileNamer.GetFileName(
                                    database.Name, dbFileInfo.Type, dbFileInfo.Time));

                            var badbackup = false;
                            try
                            {
                                var oldbackup = new DatabaseBackupEntry(_databasePlan.InstanceName, currentDatabase,
                                    dbFileInfo.Backup.Time, dbFileInfo.Type, dbFileInfo.Time,
                                    dbFileInfo.Length, dbFileInfo.Id, localPath, Connection, copyOptions);
                                if (FileHelper.Exists(localPath))
                                {
                                    // A non-empty CloudFile carries the cloud file name and id
                                    // onto the entry and marks it simple before it is queued.
                                    if (!string.IsNullOrEmpty(dbFileInfo.CloudFile))
                                    {
                                        //It was extended backup, so need to save information about the cloud file
                                        oldbackup.IsSimple = true;
                                        oldbackup.CloudFile = dbFileInfo.CloudFile;
                                        oldbackup.CloudFileId = dbFileInfo.CloudFileId;
                                    }
                                    CheckItemSize(oldbackup);
                                }
                                else
                                {
                                    // A file absent from disk, or a FileNotFoundException while
                                    // building the entry, marks this leftover as missed.
                                    badbackup = true;
                                }
                            }
                            catch (FileNotFoundException)
                            {
                                badbackup = true;
                            }

                            if (badbackup)
                            {
                                Log2.WriteError(Messages.MissedDatabaseBackup(), dbFileInfo.HistoryPath,
                                    dbFileInfo.Time);

                                var missedBackupIdentifier = string.Format(Resources.errorMissedDatabaseBackup, database.Name, localPath);
                                Log2.WriteError(missedBackupIdentifier);

                                // Error entry with zero length, id -1 and no path. Its
                                // MissedBackupException is counted by ErrorCounter as
                                // AccessDenied, which ComputeExecutionStatus reports as missed
                                // backups.
                                var cancelItem = new DatabaseBackupEntry(_databasePlan.InstanceName, currentDatabase, startTime, type,
                                                              dbFileInfo.Time,
                                                              0L, -1,
                                                              string.Empty, Connection, copyOptions);
                                cancelItem.Kind = EngineEventKind.Error;
                                cancelItem.Error = new MissedBackupException(missedBackupIdentifier);
                                CheckItemSize(cancelItem);

                                ErrorReporter.Report(new ErrorEvent(cancelItem, missedBackupIdentifier));

                                // The history record is marked Failed so later runs do not try
                                // this file again.
                                Usage.UpdateStatus(dbFileInfo.Id, MSSQLBackupFileStatus.Failed, null, null, null, 0L);

                                // If the missed file belongs to the entry holding the last full
                                // time, the chain is broken. For example, last full 05:00 and a
                                // missing file under the 05:00 entry promote this run to Full and
                                // reset the time so the new file starts its own chain.
                                if (type != BackupType.Full && lastFullBackupTime == backupTime.Time)
                                {
                                    Log2.WriteError(Messages.RestoreInResetPlan(), type);
                                    //Force full backup
                                    lastFullBackupTime = DateTime.MinValue;
                                    type = BackupType.Full;
                                }
                            }
                        }
                    }
                }

                // An interrupt raised while leftovers were handled skips the new backup for this
                // database.
                if (InterruptReason != EngineInterruptedReason.None) continue;

                var backupName = BackupFileNamer.GetFileName(database.Name, type, startTime);
                var backupFile = PathHelper.Combine(EngineSettings.Instance.GetMSSQLLocalFolder(_databasePlan.InstanceName), backupName);

                // Native server compression is used only when both the plan asks for it and the
                // server supports it; verify and copy-only come straight from the plan.
                database.BackupDatabase(
                    type,
                    backupFile,
                    _databasePlan.UseCompression && instance.SupportsCompression,
                    _databasePlan.Verify,
                    _databasePlan.CopyOnly,
                    _cancelToken);

                // If no file was produced nothing is recorded or queued for this database, and no
                // error is raised here.
                if (FileHelper.Exists(backupFile))
                {
                    if (!string.IsNullOrEmpty(_databasePlan.CopyFullToAnotherLocation) && type == BackupType.Full)
                    {
                        // Full backups are also copied, overwriting any earlier copy, to the extra
                        // location under a name built from the database name.
                        FileHelper.Copy(backupFile, PathHelper.Combine(_databasePlan.CopyFullToAnotherLocation, string.Format(Messages.FullBackupForSingleDatabase(), database.Name)), true);
                    }
                    var length = new ArchiveWriter(backupFile).GetLength();
                    // Recorded as waiting for upload; if this run does not finish uploading it,
                    // the leftover scan above picks it up on a later run.
                    var id = Usage.Add(_databasePlan.InstanceName, database.Name, type, startTime, length, _databasePlan.UseCompression, _databasePlan.UseEncryption, null, MSSQLBackupFileStatus.WaintingForUploading);
                    _uploadedDataCount++;

                    if (InterruptReason == EngineInterruptedReason.None)
                    {
                        // Prepare Save in the cloud after compression
                        if (lastFullBackupTime == DateTime.MinValue)
                        {
                            lastFullBackupTime = startTime;
                        }

                        var dbItem = new DatabaseBackupEntry(_databasePlan.InstanceName, currentDatabase, lastFullBackupTime, type,
                            startTime, length, id, backupFile, Connection, copyOptions);

                        CheckItemSize(dbItem);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions after cancellation are dropped without logging or an error entry.
                if (_cancelToken.Cancelled) continue;

                // Invalid state and recovery model problems are only warnings and are not counted
                // as failed databases; the error entry below lets ErrorCounter count them by type.
                if (ex is InvalidDatabaseStateException)
                {
                    Log2.WriteWarning(ex.Message);
                }
                else if (ex is InvalidRecoveryModelException)
                {
                    Log2.WriteWarning(ex.Message);
                }
                else
                {
                    _exceptedDatabaseCount++;
                    Log2.WriteError(string.Format(Messages.ErrorBackupDatabase(), database.Name), ex);
                }

                // Error entry for this database with zero length, id -1 and no path, passed
                // through the same CheckItemSize route as successful entries.
                var errorItem = new DatabaseBackupEntry(_databasePlan.InstanceName, currentDatabase, startTime, type, startTime,
                                            0L, -1, string.Empty, Connection, copyOptions);

                errorItem.Kind = EngineEventKind.Error;
                errorItem.Error = ex;
                CheckItemSize(errorItem);

                ErrorReporter.Report(new ErrorEvent(errorItem, ex.Message));
            }
        }

        // Plan data is saved only on an uninterrupted run, as a non-simple item using the plan's
        // own compression setting.
        if (InterruptReason == EngineInterruptedReason.None && _databasePlan.SavePlanInCloud)
        {
            copyOptions.IsSimple = false;
            copyOptions.UseCompression = _databasePlan.UseCompression;
            // The executor is disposed once AddFilesToReport returns; items it adds go through
            // CheckItemSize like database entries.
            using (var item = new BackupExecutor(copyOptions, Scanner, Canceller, null, null))
            {
                item.ItemAdded += (obj, eventArgs) => CheckItemSize(eventArgs.Item);
                AddFilesToReport(item);
            }
        }

        // Clears the per-database progress text before the copy phase.
        GetStatus().Description = String.Empty;
        GetStatus().Save();

        // Copiers start even after an interrupt, but the run waits for them only when
        // uninterrupted.
        Session.StartCopiers();

        if (InterruptReason == EngineInterruptedReason.None)
        {
            Session.Wait();
        }

        if (InterruptReason == EngineInterruptedReason.None)
        {
            GetStatus().Save(ExecutionStatus.ReadingCleanupMask);
            // Progress is set to 85 here and again after the delete list is built.
            GetStatus().Progress = 85;

            ((ConnectionSession)Scanner).Refresh();

            // Cleanup needs earlier history for this instance; on a first run nothing is deleted.
            if (planDbBackupHistory != null)
            {
                var filesToDelete = new List<FileToDelete>();
                var cleanupPlanner = new CleanupPlanner((IExchangeSettings)_databasePlan, Connection);
                // The handler collects every file the planner reports; the list is read for the
                // count and delete requests after all AddDatabase calls.
                cleanupPlanner.FileFound += (obj, args) => filesToDelete.Add(args.Item);

                // Only databases selected in this run are offered for cleanup, including ones
                // skipped or failed above.
                foreach (var database in databases)
                {
                    var databaseBackupHistory = planDbBackupHistory.Get(database.Name);
                    if (databaseBackupHistory != null)
                    {
                        cleanupPlanner.AddDatabase(databaseBackupHistory);
                    }
                }

                GetStatus().FilesToDeleteCount = filesToDelete.Count;
                GetStatus().Progress = 85;

                Log2.Write(Messages.SaveSectionMSSQLFilesCount(), filesToDelete.Count);
                // Delete requests go through a transfer, and WaitForTransfer runs before the
                // transfer object is disposed.
                using (var deleteJob = CreateTransfer(Usage, true))
                {
                    deleteJob.AddDeleteRequests(filesToDelete);
                    WaitForTransfer();
                }
                Log2.Write(Messages.RemoveDatabaseFinish());
            }
        }
    }

    protected override ErrorTracker CreateErrorTracker()
    {
        // Supplies the nested counter so ComputeExecutionStatus can read its per-type totals after
        // casting.
        return new ErrorCounter();
    }

    /// <summary>
    /// Conditions are checked in fixed order and the first match wins. For example, a missing
    /// database plus a failed one yields Completed with GeneralError, because the not-found check
    /// runs first.
    /// </summary>
    protected override ExecutionStatus ComputeExecutionStatus(bool cleanExit, out BaseError error)
    {
        error = null;
        var stat = (ErrorCounter)EnsureResults();

        if (_isAnyDatabaseNotFound)
        {
            error = new GeneralError(Resources.strErrorOneOrMoreDatabaseNotFound);
            return ExecutionStatus.Completed;
        }

        if (_exceptedDatabaseCount > 0)
        {
            // The failed-database count is logged only on a clean exit, though Failed is returned
            // either way.
            if (cleanExit)
            {
                Log2.WriteError(Messages.FailedDatabaseCount(), _exceptedDatabaseCount);
            }
            return ExecutionStatus.Failed;
        }

        // Missed leftover backups, then recovery model errors, then invalid states each give
        // Completed with an expected error naming the count.
        if (stat.AccessDenied > 0)
        {
            error = new ExpectedError(ErrorText.MissedBackups());
            return ExecutionStatus.Completed;
        }

        if (stat.ErrorCount > 0)
        {
            error = new ExpectedError(String.Format(Messages.InvalidRecoveryModel(), stat.ErrorCount));
            return ExecutionStatus.Completed;
        }

        if (stat.ErrorCountsByType > 0)
        {
            error = new ExpectedError(String.Format(Messages.InvalidDatabaseState(), stat.ErrorCountsByType));
            return ExecutionStatus.Completed;
        }

        // With none of the SQL-specific conditions, the base decides the status.
        return base.ComputeExecutionStatus(cleanExit, out error);
    }

    internal override void Interrupt(EngineInterruptedReason reason)
    {
        // The lock and Interrupted check make repeat calls return early, so the token is cancelled
        // once, after the base has recorded the reason.
        lock (SyncRoot)
        {
            if (Interrupted)
            {
                return;
            }

            base.Interrupt(reason);

            _cancelToken.Cancel();
        }
    }

    /// <summary>
    /// Builds the SQL report from queued entries and sends either an SMTP report or a web
    /// notification, then optionally writes a Windows event log entry; all exceptions are logged
    /// and kept inside.
    /// </summary>
    protected override void OnFinished()
    {
        try
        {
            // The status error message, or empty when there is no error, goes into every
            // notification.
            var errorStr = GetStatus().Error == null ? String.Empty : GetStatus().Error.Message;
            var items2Report = new List<DatabaseBackupInfo>();
            // Session is null when Execute threw before creating it, leaving the database list
            // empty.
            if (Session != null)
            {
                foreach (BackupEntry item in Session.GetCopyRequests())
                {
                    // Only database entries are reported; other queued items, such as those from
                    // saving the plan, are skipped.
                    if (item is DatabaseBackupEntry)
                    {
                        var fileInfo = new DatabaseBackupInfo();
                        fileInfo.SetFullFileName(((DatabaseBackupEntry) (item)).FilePath);
                        fileInfo.SetDatabaseName(((DatabaseBackupEntry) (item)).DatabaseName);
                        fileInfo.SetLength(item.Length);
                        fileInfo.SetKind(item.Kind);
                        fileInfo.SetCopyError(((DatabaseBackupEntry)(item)).CopyError);
                        items2Report.Add(fileInfo);
                    }
                }
            }

            var databases = new List<SQLDatabaseBackupInfo>();
            foreach (var file in items2Report)
            {
                databases.Add(file.ReportFile);
            }

            var notification = new BackupNotificationSQLServer();
            FillNotification(notification, errorStr, true);
            notification.Databases = databases.ToArray();
            notification.DatabasesCopied = GetStatus().UploadedDatabaseCount;
            notification.DatabasesFailed = GetStatus().TotalFailedFileCount;
            notification.DatabasesScanned = _databaseCount;
            notification.InstanceName = _databasePlan.InstanceName;
            notification.SqlVersion = _instanceVersion;

            // Pro builds with an SMTP server get the report table; otherwise the prepared
            // notification is sent.
            if (ShouldNotify())
            {
                if (BackupCapabilities.IsProBackup() && EngineSettings.Instance.NotificationSettings.UseSMTPServer)
                {
                    var report = BuildNotification(errorStr, true);
                    report.FillSQLTable(_databasePlan.InstanceName, _instanceVersion, _databaseCount, GetStatus().UploadedDatabaseCount, GetStatus().TotalFailedFileCount, items2Report);
                }
                else
                {
                    Notifications.BackupSQLNotification(notification);
                }
            }

            // The event log step has its own catch so its failure is logged apart from
            // notification errors.
            try
            {
                if (Plan.WindowsEventLogNotification != null && Plan.WindowsEventLogNotification.SendNotification)
                {
                    Log2.Write(Messages.TraceSQLEvent());

                    // Handle evetnt by Windows Event Log
                    if ((Plan.WindowsEventLogNotification.OnlyOnFailure && GetBackupStatus() == BackupStatuses.Failed)
                        || !Plan.WindowsEventLogNotification.OnlyOnFailure)
                    {
                        // Log this event
                        var sb = new StringBuilder();
                        // Text is built as label and value pairs, one per line, with blank lines
                        // between groups.
                        sb.Append(Messages.EventLogBackupProtocol());
                        sb.Append(EngineSettings.ProductName);
                        sb.Append(Environment.NewLine);
                        sb.Append(Messages.EventLogVersion());
                        sb.Append(Assembly.GetExecutingAssembly().GetName().Version);
                        sb.Append(Environment.NewLine);
                        sb.Append(Messages.EventLogPlanName());
                        sb.Append(Plan.Name);
                        sb.Append(Environment.NewLine);
                        sb.Append(Messages.EventLogDestinationFile());
                        sb.Append(Plan.GetActualConnection().BackupPath);
                        sb.Append(Environment.NewLine);
                        sb.Append(Messages.EventLogBackupTo());
                        sb.Append(Plan.GetActualConnection().Bucket);
                        sb.Append(Environment.NewLine);
                        sb.Append(Environment.NewLine);
                        sb.Append(Messages.EventLogElapsedTime());
                        sb.Append(DurationFormatter.Format(GetStatus().ElapsedTime));
                        sb.Append(Environment.NewLine);
                        if (!string.IsNullOrEmpty(EngineSettings.Instance.NotificationSettings.UserName))
                        {
                            sb.Append(Messages.EventLogUserName());
                            sb.Append(EngineSettings.Instance.NotificationSettings.UserName);
                            sb.Append(Environment.NewLine);
                        }
                        if (!string.IsNullOrEmpty(EngineSettings.Instance.NotificationSettings.Email))
                        {
                            sb.Append(Messages.EventLogEmail());
                            sb.Append(EngineSettings.Instance.NotificationSettings.Email);
                            sb.Append(Environment.NewLine);
                        }
                        sb.Append(Environment.NewLine);
                        sb.Append(Messages.EventLogUploadFiles());
                        sb.Append(_uploadedDataCount);
                        sb.Append(Environment.NewLine);
                        sb.Append(Messages.EventLogUploadSize());
                        sb.Append(GetStatus().TotalUploadedFileCount);
                        sb.Append(Environment.NewLine);
                        sb.Append(Messages.EventLogErrors());
                        sb.Append(GetStatus().TotalFailedFileCount);
                        sb.Append(Environment.NewLine);
                        sb.Append(Messages.EventLogDeletedFiles());
                        sb.Append(GetStatus().TotalDeletedFileCount);
                        sb.Append(Environment.NewLine);
                        sb.Append(Environment.NewLine);
                        sb.Append(Messages.EventLogTotalSize());
                        sb.Append(GetStatus().TotalUploadedFileSize);
                        sb.Append(Environment.NewLine);
                        sb.Append(Messages.EventLogStatus());
                        sb.Append(GetBackupStatus());
                        sb.Append(Environment.NewLine);
                        sb.Append(Environment.NewLine);
                        // add the action
                        if (Plan.Actions != null)
                        {
                            bool IsAction = false;
                            if (Plan.Actions.Pre != null && Plan.Actions.Pre.Enabled && Plan.Actions.Pre.Executed)
                            {
                                sb.AppendFormat(Messages.EventLogPreCommand(), Plan.Actions.Pre.CommandLine);
                                sb.Append(Environment.NewLine);
                                sb.AppendFormat(Messages.EventLogPreCommandState(), Plan.Actions.Pre.Failed ? Messages.EventLogBackupFailed() : Messages.EventLogBackupOK());
                                sb.Append(Environment.NewLine);
                                IsAction = true;
                            }
                            if (Plan.Actions.Post != null && Plan.Actions.Post.Enabled && Plan.Actions.Post.Executed)
                            {
                                sb.AppendFormat(Messages.EventLogPostCommand(), Plan.Actions.Post.CommandLine);
                                sb.Append(Environment.NewLine);
                                sb.AppendFormat(Messages.EventLogPostCommandState(), Plan.Actions.Post.Failed ? Messages.EventLogBackupFailed() : Messages.EventLogBackupOK());
                                sb.Append(Environment.NewLine);
                                IsAction = true;
                            }
                            if (IsAction)
                            {
                                sb.Append(Environment.NewLine);
                            }
                        }

                        Log2.Write(Messages.TraceEventLog());
                        try
                        {
                            // The product name is the event source, and the entry type follows the
                            // backup status.
                            EventLog.WriteEntry(EngineSettings.ProductName, sb.ToString(), GetEventLogType(GetBackupStatus()));
                        }
                        catch (Exception ex)
                        {
                            // These three exception types are logged and swallowed; any other is
                            // rethrown to the catch around the event log step.
                            if (ex is ArgumentException || ex is InvalidOperationException || ex is Win32Exception)
                            {
                                //It is safe ignore this exception, because we can't suggest, why it is happen
                                Log2.Write(Messages.SqlEventLogError(), ex);
                            }
                            else
                            {
                                throw;
                            }
                        }

                        Log2.Write(Messages.TraceEventLogFinish());
                    }
                }
            }
            catch (Exception ex)
            {
                Log2.WriteError(Messages.MSSQLEventLogError(), ex);
            }
        }
        catch (Exception ex)
        {
            Log2.WriteError(Messages.ErrorSendWebNotification(), ex);
        }
    }

    /// <summary>
    /// Transaction log runs notify only when the status is Failed; all other types follow the base
    /// rule.
    /// </summary>
    protected override bool ShouldNotify()
    {
        if (CurrentBackupType == BackupType.TransactionLog && GetStatus().Mode != ExecutionStatus.Failed)
        {
            return false;
        }
        return base.ShouldNotify();
    }

    /// <summary>
    /// Sorts error entries by exception type into three counts; entries of other kinds go to the
    /// base tracker.
    /// </summary>
    private class ErrorCounter : ErrorTracker
    {
        public int ErrorCountsByType { get; private set; }

        public int ErrorCount { get; private set; }

        public int AccessDenied { get; private set; }

        /// <summary>
        /// Only error entries with an exception are classified; the first matching type is counted
        /// once and returns, and anything else falls through to the base.
        /// </summary>
        public override void HandleError(BackupEntry entry, EngineInterruptedReason reason)
        {
            if (entry.Kind == EngineEventKind.Error && entry.Error != null)
            {
                if (entry.Error is InvalidDatabaseStateException)
                {
                    ErrorCountsByType++;
                    return;
                }
                if (entry.Error is InvalidRecoveryModelException)
                {
                    ErrorCount++;
                    return;
                }
                if (entry.Error is MissedBackupException)
                {
                    AccessDenied++;
                    return;
                }
            }
            base.HandleError(entry, reason);
        }
    }
}
