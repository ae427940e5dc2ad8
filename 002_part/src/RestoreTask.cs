/*
 * Restores files for a RestorePlan. Execute fills a restore session with stored file versions,
 * copies the plan's options onto it and prepares it. The versions come from one of five sources:
 * the download failures reported for this plan when the run is a restart, a system image or OS
 * driver set, a virtual machine backup, a PostgreSQL backup, or the plan's own items and versions.
 * Missing files are mostly recorded as download errors and skipped rather than stopping the run.
 * OnFinished reports the status counters through SMTP or the notification service and, if
 * configured, to the Windows event log, and always records the notification time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TorbeRo.Backup.BackupService;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.BackupBrowser.VM;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.PlanHistory;
using TorbeRo.Backup.Engine.Properties;
using TorbeRo.Backup.Engine.Status;
using TorbeRo.Backup.Engine.Utils.Report;
using TorbeRo.Backup.Engine.WebService;
using TorbeRo.Backup.Engine.WindowsServer;
using TorbeRo.Base;
using System.Diagnostics;
using TorbeRo.Backup.Engine.PostgreSQL;
using TorbeRo.Backup.Engine.Plan;

internal class RestoreTask : RestoreEngineBase
{
    /// <summary>
    /// A typed view of the base class's restorePlan field. The cast holds because the only
    /// constructor accepts a RestorePlan.
    /// </summary>
    private TorbeRo.Backup.Engine.Plan.RestorePlan RestorePlan
    {
        get
        {
            return (TorbeRo.Backup.Engine.Plan.RestorePlan) this.restorePlan;
        }
    }

    /// <summary>
    /// The status is saved as Inactive at construction, before any scanning starts.
    /// </summary>
    public RestoreTask(TorbeRo.Backup.Engine.Plan.RestorePlan plan)
        : base(plan)
    {
        ((CopyStatus)this.GetStatus()).Save(ExecutionStatus.Inactive);
    }

    /// <summary>
    /// Collects the items to restore and prepares the restore session
    /// </summary>
    protected override void Execute()
    {
        // With no source prefix, the usual sync preparation is used. Otherwise a new scanner is
        // built on the plan's connection, with its backup path set to the prefix so that history
        // is read from that location.
        if (String.IsNullOrEmpty(this.RestorePlan.RestoreSourcePrefix))
        {
            this.PrepareSync(false);
        }
        else {
            //need to recount, since restore prexif may be different
            BaseConnection connection = Plan.GetActualConnection();
            connection.BackupPath = RestorePlan.RestoreSourcePrefix;
            Scanner=new FileScanner(connection, false, true);
            // Scanner flags for this pass: file scanning and folder browsing are on, MySQL, MSSQL
            // and Oracle log files are excluded, DontUseStandBy is set, and there is no connection
            // check before scanning.
            this.Scanner.NeedScanFiles=true;
            this.Scanner.ShowDirectoriesToBrowser=true;
            Scanner.ExcludeMySQLLogFiles = true;
            Scanner.ExcludeMSSQLLogFiles = true;
            Scanner.DontUseStandBy=true;
            Scanner.CheckConnectionBeforeScan = false;
            Scanner.ExcludeOracleLogFiles=true;
        }
        
        // If an interrupt was raised during preparation, the status is left untouched so its
        // description is kept.
        if (this.InterruptReason == EngineInterruptedReason.None)
        {
            ((CopyStatus)this.GetStatus()).Description = String.Empty;
            ((CopyStatus)this.GetStatus()).Save(ExecutionStatus.Inactive);
        }

        if (this.InterruptReason == EngineInterruptedReason.None)
        {
            // The plan's restore limit and peak retrieval rate are applied to the connection
            // before the session is opened.
            this.Connection.SetRestoreOptions(RestorePlan.LimitRestore, RestorePlan.PeakRetrievalRateLimit);

            // The finally block disposes the session however item collection ends, including the
            // exceptions thrown for an empty PostgreSQL set or an empty item list.
            try
            {
                base.GetSession();

                // On a restart run, only previously failed downloads are restored, and they
                // replace the session's item list.
                if (GetFinalized())
                {
                    //get items from report
                    var failedReportDetails = ErrorReporter.GetEntries(this.Plan.ID, OperationTypes.Download, true, false, true, DateTime.MinValue, null);
                    var failedRestoreItems = new List<BackupFileBase>();

                    foreach (var failedReportDetail in failedReportDetails)
                    {
                        // Each failure is matched to its file history and to the exact version
                        // time stored in the report. A file with no history is reported again. A
                        // file whose version is missing is dropped without a new entry.
                        var ph = this.Scanner.GetPlanHistory(failedReportDetail.File);
                        if (ph == null)
                        {
                            this.RaiseNotExistsOnStorageError(failedReportDetail.File);
                            continue;
                        }
                        var version = ph.GetVersionByDate(failedReportDetail.VersionTime);
                        if (version != null)
                            failedRestoreItems.Add(version);
                    }

                    this.session.SetItems(failedRestoreItems);
                }
                    //system state
                else if (this.RestorePlan.RestorePlanType == RestorePlanType.SystemStateOnly || this.RestorePlan.RestorePlanType == RestorePlanType.OSDriverOnly)
                {
                    var fileFilter = new FileFilter(this.Scanner);
                    fileFilter.BrowseTo.Add(HistoryPathHelper.SystemImageFolderName);

                    var systemManager = SystemImageManager.Create(this.Scanner.Catalog, this.Scanner.PlanHistory);

                    
                    SystemImageBackupKinds systemImageKind= SystemImageBackupKinds.LocalSystemImage;
                    if (RestorePlan.RestorePlanType == RestorePlanType.OSDriverOnly)
                        systemImageKind = SystemImageBackupKinds.OSDriverOnly;

                    // The plan's point in time is converted to UTC before the image file set is
                    // selected.
                    var sysFiles = systemManager.GetSystemImageBackupFileList(systemImageKind, RestorePlan.PointInTime.ToUniversalTime());
                    if (sysFiles == null)
                    {
                        // If there is no image set at that time, one error is recorded through the
                        // one-argument overload and nothing is added to the session.
                        this.RaiseNotExistsOnStorageError(TorbeRo.Backup.Engine.Cloud.Connection.BaseConnection.ErrorMessages.strErrorNoMatchingBackupVersionsFound);
                    }
                    else
                    {
                        foreach (SystemImageFile file in sysFiles.Files)
                        {

                            // Each image file needs both a history entry and the version modified
                            // at the file's recorded UTC time. If either is missing, an error is
                            // recorded and only that file is skipped.
                            var idObj = this.Scanner.GetPlanHistory(file.HistoryPath);
                            if (idObj == null)
                            {
                                this.RaiseNotExistsOnStorageError(file.HistoryPath, file.DateModifiedUTC);
                                continue;
                            }
                            var version = idObj.GetVersionByDate(file.DateModifiedUTC);

                            if (version == null)
                            {
                                this.RaiseNotExistsOnStorageError(file.HistoryPath, file.DateModifiedUTC);
                                continue;
                            }

                            string fileName;
                            // The history path is split into a folder relative to the driver root
                            // and a name. Entries that resolve to the image root folder itself
                            // (compared case-insensitively) are not restored.
                            string relFolder = SystemImagePathHelper.GetLocalFolderByHistoryPath(file.HistoryPath, sysFiles.DriverRootFolder, out fileName);
                            if (String.Compare(relFolder, SystemImagePathHelper.GetRootFolder(), StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                continue;
                            }
                            

                            // Files go under the plan destination, with the returned name combined
                            // onto it when present. The relative folder is passed to the session
                            // alongside it.
                            string destinationFolder = this.RestorePlan.Destination;
                            if (!String.IsNullOrEmpty(fileName))
                                destinationFolder = PathHelper.Combine(destinationFolder, fileName);


                            this.session.Add(version, destinationFolder, relFolder);
                            
                            
                        }
                    }
                }
                else if (this.RestorePlan.RestorePlanType == RestorePlanType.VMOnly && this.RestorePlan.RestoreType!=RestoreType.PerFilesInFolder)
                {
                    var vmManager=VMEspBackupManager.Create(this.Scanner.Catalog, this.Scanner.PlanHistory);

                    foreach (PlanItem item in this.RestorePlan.Items)
                    {
                        string relativePath;
                        VMPathInfo pathInfo;
                        // Each plan item path is converted to a history path, then split into the
                        // backup's history path and the machine's relative path.
                        string historyPath = VMHistoryPathHelper.ParseHistoryPath(HistoryPathHelper.GetHistoryPathFromLocal(item.Path, null, null), out relativePath, out pathInfo);

                        // Both lookups compare ordinally and case-sensitively. SingleOrDefault
                        // throws if more than one backup or machine matches.
                        var vmBackup = vmManager.Backups.SingleOrDefault(b => String.CompareOrdinal(b.HistoryPath, historyPath) == 0);
                        if (vmBackup == null)
                        {
                            this.RaiseNotExistsOnStorageError(item.Path);
                            continue;
                        }

                        var vm = vmBackup.Machines.SingleOrDefault(m => String.CompareOrdinal(m.RelativePath, relativePath) == 0);
                        if (vm == null)
                        {
                            this.RaiseNotExistsOnStorageError(item.Path);
                            continue;
                        }

                        // The plan's point in time is passed as stored, without the UTC conversion
                        // used for system images. If no file set comes back, an error is recorded
                        // for that item with the point in time.
                        var vmFiles = vm.GetFilesByDate(this.RestorePlan.PointInTime);
                        if (vmFiles == null)
                        {
                            this.RaiseNotExistsOnStorageError(item.Path, this.RestorePlan.PointInTime);
                            continue;
                        }

                        // Each file goes through the same steps as the system image loop: history
                        // and version lookup, skipping the root folder, and building the
                        // destination from the plan destination and name.
                        foreach (VMFile file in vmFiles.Files)
                        {
                            var idObj = this.Scanner.GetPlanHistory(file.HistoryPath);
                            if (idObj == null)
                            {
                                this.RaiseNotExistsOnStorageError(file.HistoryPath, file.DateModifiedUTC);
                                continue;
                            }

                            var version = idObj.GetVersionByDate(file.DateModifiedUTC);

                            if (version == null)
                            {
                                this.RaiseNotExistsOnStorageError(file.HistoryPath, file.DateModifiedUTC);
                                continue;
                            }

                            string fileName;
                            var relFolder = VMHistoryPathHelper.GetRestoreFilePathFromHistoryPath(file.HistoryPath, out fileName);
                            if (String.Compare(relFolder, VMHistoryPathHelper.GetRootFolderName(), StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                continue;
                            }

                            string destinationFolder = this.RestorePlan.Destination;
                            if (!String.IsNullOrEmpty(fileName))
                                destinationFolder = PathHelper.Combine(destinationFolder, fileName);

                            this.session.Add(version, destinationFolder, relFolder);
                        }
                    }
                }
                else if (this.RestorePlan.RestorePlanType == RestorePlanType.PostgreSQLOnly && this.RestorePlan.RestoreType != RestoreType.PerFilesInFolder)
                {
                    var sqlManager = PostgreSQLBackupManager.Create(this.Scanner.Catalog, this.Scanner.PlanHistory);
                    var sqlFiles = sqlManager.GetPostgreSQLBackupFiles(this.RestorePlan.PointInTime);
                    // A missing backup set throws here instead of recording an error. That ends
                    // Execute and leaves the session to the finally block.
                    if (sqlFiles == null)
                    {
                        throw new Exception(BaseConnection.ErrorMessages.strErrorNoMatchingBackupVersionsFound);
                    }
                    // Each file follows the same lookup, skip and destination steps as the VM
                    // loop.
                    foreach (PostgreSQLFile file in sqlFiles.Files)
                    {

                        var idObj = this.Scanner.GetPlanHistory(file.HistoryPath);
                        if (idObj == null)
                        {
                            this.RaiseNotExistsOnStorageError(file.HistoryPath, file.DateModifiedUTC);
                            continue;
                        }

                        var version = idObj.GetVersionByDate(file.DateModifiedUTC);

                        if (version == null)
                        {
                            this.RaiseNotExistsOnStorageError(file.HistoryPath, file.DateModifiedUTC);
                            continue;
                        }

                        string fileName;
                        var relFolder = PostgreSQLBackupFile.GetRestoreFilePathFromHistoryPath(file.HistoryPath, out fileName);
                        if (String.Compare(relFolder, PostgreSQLBackupFile.GetRootFolderName(), StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            continue;
                        }

                        string destinationFolder = this.RestorePlan.Destination;
                        if (!String.IsNullOrEmpty(fileName))
                            destinationFolder = PathHelper.Combine(destinationFolder, fileName);

                        this.session.Add(version, destinationFolder, relFolder);
                    }
                }
                else
                {
                    // The generic branch needs at least one item or one version. With neither, the
                    // restore fails at once with the no-matching-versions message.
                    if ((RestorePlan.Items.Count == 0 && RestorePlan.Versions.Count == 0))
                    {
                        throw new Exception(BaseConnection.ErrorMessages.strErrorNoMatchingBackupVersionsFound);
                    }

                    if (RestorePlan.Items.Count > 0)
                    {
                        // The selected items become browse paths of one FileFilter over the
                        // scanner, which is added to the session as a single entry.
                        FileFilter filter = new FileFilter(this.Scanner);

                        foreach (var item in RestorePlan.Items)
                        {
                            filter.BrowseTo.Add(item.Path);
                        }

                        this.session.Add(filter);
                    }

                    // Explicitly chosen versions must match their exact modify date. Any version
                    // not found is recorded as a download error and left out of the list.
                    if (RestorePlan.Versions.Count > 0)
                    {
                        List<IDestinationObject> dirTos = new List<IDestinationObject>();

                        foreach (var v in RestorePlan.Versions)
                        {
                            HistoryObject planHistory = Scanner.GetPlanHistory(HistoryPathHelper.GetHistoryPathFromLocal(v.Path, null, null));
                            if (planHistory == null)
                            {
                                this.RaiseNotExistsOnStorageError(v.Path, v.ModifyDate);
                                continue;

                            }

                            //we found exact version
                            var version = planHistory.GetVersionByDate(v.ModifyDate);
                            if (version != null)
                            {
                                dirTos.Add(version);
                                continue;
                            }
                            else
                            {
                                this.RaiseNotExistsOnStorageError(v.Path, v.ModifyDate);
                            }
                        }

                        this.session.SetItems(dirTos);
                    }
                }
                // Plan options are copied onto the session after items are collected, so they
                // apply to every branch, including the restart branch.
                this.session.Destination = this.RestorePlan.Destination;
                this.session.RenameExistingFiles = this.RestorePlan.RenameExistingFilesBeforeOverride;
                this.session.OverrideExisting = this.RestorePlan.OnlyNewFiles;
                this.session.RestoreToCurrentPath = this.RestorePlan.RestoreToOriginalLocation;
                this.session.PointInTime = this.RestorePlan.PointInTime;
                this.session.SkipExisting = this.RestorePlan.SkipExistingFiles;


                // Preparation is skipped once an interrupt reason has been set.
                if (this.InterruptReason == EngineInterruptedReason.None)
                {
                    session.Prepare();
                }


                // Runs only for whole-backup PostgreSQL restores, and only when no interrupt was
                // raised before or during Prepare.
                if (this.InterruptReason == EngineInterruptedReason.None && this.RestorePlan.RestorePlanType == RestorePlanType.PostgreSQLOnly && this.RestorePlan.RestoreType != RestoreType.PerFilesInFolder)
                {

                    string[] filesToDelete = new string[] { 
                        LogMessages.Messages.RestoreCleanupFile01(),
                        LogMessages.Messages.RestoreCleanupFile02(),
                        LogMessages.Messages.RestoreCleanupFile03(),
                        LogMessages.Messages.RestoreCleanupFile04(),
                        LogMessages.Messages.RestoreCleanupFile05(),
                        LogMessages.Messages.RestoreCleanupFile06(),
                        LogMessages.Messages.RestoreCleanupFile07(),
                        LogMessages.Messages.RestoreCleanupFile08(),
                        LogMessages.Messages.RestoreCleanupFile09(),
                        LogMessages.Messages.RestoreCleanupFile10(),
                        LogMessages.Messages.RestoreCleanupFile11(),
                        LogMessages.Messages.RestoreCleanupFile12(),
                        LogMessages.Messages.RestoreCleanupFile13(),
                        LogMessages.Messages.RestoreCleanupFile14()
                    };
                    

                    //Some files only needed for restore, so make sure they are not exists in destination before backup
                    foreach (string fileToDelete in filesToDelete)
                    {
                            // Each listed name is joined onto the plan destination before
                            // deletion.
                            string idFile =
                                PathHelper.Combine(this.RestorePlan.Destination,
                                                   fileToDelete);

                            DirectoryUtils.DeleteFile(idFile, false);
                    }
                       
                    
                }
            }
            finally
            {
                // The session is disposed even when collection or preparation throws. The
                // exception still leaves Execute.
                if (session != null)
                    session.Dispose();
            }
        }
    }

    /// <summary>
    /// Used when no version time is known. The current time is recorded as the version time, and
    /// the session's last item is given an error description.
    /// </summary>
    private void RaiseNotExistsOnStorageError(string file)
    {
        this.RaiseNotExistsOnStorageError(file, DateTime.Now);
        this.session.DescriptionOnLastItem(true);
    }
   

    /// <summary>
    /// Records a download error for this plan with the file path and version time. The restart
    /// branch of Execute reads download errors for the same plan ID back to decide what to retry.
    /// </summary>
    private void RaiseNotExistsOnStorageError(string file, DateTime versionTime)
    {
        ErrorEvent entry = new ErrorEvent(
         this.Scanner.Catalog,
         Resources.strErrorFileDoesNotExistOnStorage,
         OperationTypes.Download,
         file,
         0,
         this.Plan.ID,
         versionTime,
         0);            
        ErrorReporter.Add(entry);
    }

    /// <summary>
    /// Any post restore actions we need to do after restore. Like send report, or print it on screen
    /// </summary>
    protected override void OnFinished()
    {
        Log2.ExecutionDump(DBGTools.MethodName());

        // The error message is taken from the status before the try block. It is empty when there
        // is no status or no error.
        string message = this.GetStatus() != null && ((CopyStatus)this.GetStatus()).Error != null ? ((CopyStatus)this.GetStatus()).Error.Message : string.Empty;
        try
        {
            // If connection was destroyed, there is no need to send report
            if (this.Plan == null || this.GetStatus() == null)
            {
                return;
            }

            // The email ID and the diff size stay at -1 and are passed unchanged to both
            // notification paths.
            int emailID = -1;
            if (this.Connection == null)
            {
                return;
            }

            long diffAll = -1;

            // The status counters fill the notification object used by the non-SMTP path. The
            // report URL, import info and days-left fields are cleared.
            BackupNotificationFiles notification = new BackupNotificationFiles();
            this.FillNotification(notification, message, false);
            notification.FilesCopied = this.GetStatus().TotalUploadedFileCount;
            notification.FilesFailed = this.GetStatus().TotalFailedFileCount;
            notification.FilesScanned = this.GetStatus().TotalScannedFileCount;
            notification.FilesToBackup = this.GetStatus().TotalFileCount;
            notification.DataCopied = this.GetStatus().TotalUploadedFileSize;
            notification.DataToBackup = this.GetStatus().TotalDataSize;
            notification.DataScanned = this.GetStatus().TotalScannedFileSize;
            notification.DiffDataToBackup = diffAll;
            notification.DetailedReportUrl = null;
            notification.DaysLeftToDelete = 0;
            notification.ImportBackupPlanInfo = null;

            if (this.ShouldNotify())
            {
                try
                {
                    Log2.ExecutionDump(Resources.strSendingReportToServer);

                    // When notifications can be customised and an SMTP server is configured, a
                    // NotificationSender is built and filled with the same counters. Otherwise the
                    // prepared notification goes to the notification service.
                    if (BackupCapabilities.CanCustomizeEmailNotifications() && EngineSettings.Instance.NotificationSettings.UseSMTPServer)
                    {
                        NotificationSender backupInfo = base.BuildNotification(message, false);
                        backupInfo.FillBackupStatistics(
                            GetStatus().TotalUploadedFileCount, //filesCopied
                            GetStatus().TotalFailedFileCount, //filecCopyFailed
                            GetStatus().TotalScannedFileCount, //filesScanned
                            GetStatus().TotalFileCount, //filesToBackup
                            GetStatus().TotalUploadedFileSize, //dataCopied
                            GetStatus().TotalDataSize, // dataToBackup
                            GetStatus().TotalScannedFileSize, //dataScanned
                            emailID,
                            0,
                            diffAll
                            , false, false, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, null);

                    }
                    else
                    {
                        this.Notifications.BackupFilesNotification(notification);
                    }
                }
                catch (Exception ex)
                {
                    // A failed report is logged and does not stop the event log step.
                    Log2.LogError(Resources.strErrorSendReportToServer, ex);
                }

            }

            try
            {
                if (this.Plan.WindowsEventLogNotification != null && this.Plan.WindowsEventLogNotification.SendNotification)
                {
                    Log2.ExecutionDump(Resources.strSendingReportToWindowsEventLog);

                    // The entry is written when OnlyOnFailure is off, or when it is on and the
                    // status is Failed. With OnlyOnFailure on and a succeeded run, nothing is
                    // written.
                    if ( (this.Plan.WindowsEventLogNotification.OnlyOnFailure && this.GetBackupStatus() == BackupStatuses.Failed) ||
                        !this.Plan.WindowsEventLogNotification.OnlyOnFailure)
                    {

                        // The entry lists the product, version, plan name, the connection's backup
                        // path and bucket, elapsed time, optional user name and email, file and
                        // data counters, the result, and any pre and post actions that ran.
                        StringBuilder sb = new StringBuilder();
                        sb.Append(Resources.strEventLog);
                        sb.Append(EngineSettings.ProductName);
                        sb.Append(Environment.NewLine);
                        sb.Append(Resources.strEventLogVersionCaption);
                        sb.Append(EngineSettings.GetEngineVersion());
                        sb.Append(Environment.NewLine);
                        sb.Append(Resources.strEventLogBackupJob);
                        sb.Append(Plan.Name);
                        sb.Append(Environment.NewLine);
                        sb.Append(Resources.strEventLogBackupSourceFolderCaption);
                        sb.Append(Plan.GetActualConnection().BackupPath);
                        sb.Append(Environment.NewLine);
                        sb.Append(Resources.strEventLogBackupConnectionCaption);
                        sb.Append(Plan.GetActualConnection().Bucket);
                        sb.Append(Environment.NewLine);
                        sb.Append(Environment.NewLine);
                        sb.Append(Resources.strEventLogElapedTime);
                        sb.Append(DurationFormatter.GetTimeSpanInDaysHoursMinutes(((CopyStatus)GetStatus()).ElapsedTime));
                        sb.Append(Environment.NewLine);

                        if (!string.IsNullOrEmpty(EngineSettings.Instance.NotificationSettings.UserName))
                        {
                            sb.Append(Resources.strUserNameCaption);
                            sb.Append(EngineSettings.Instance.NotificationSettings.UserName);
                            sb.Append(Environment.NewLine);
                        }

                        if (!string.IsNullOrEmpty(EngineSettings.Instance.NotificationSettings.Email))
                        {
                            sb.Append(Resources.strNotificationEmailCaption);
                            sb.Append(EngineSettings.Instance.NotificationSettings.Email);
                            sb.Append(Environment.NewLine);

                        }

                        sb.Append(Environment.NewLine);

                        sb.Append(Resources.strTotalScannedFileCountEventLog);
                        sb.Append(GetStatus().TotalFileCount);
                        sb.Append(Environment.NewLine);


                        sb.Append(Resources.strTotalUploadedFileCountEventLog);
                        sb.Append(GetStatus().TotalUploadedFileCount);
                        sb.Append(Environment.NewLine);

                        sb.Append(Resources.strTotalFailedFileCountEventLog);
                        sb.Append(GetStatus().TotalFailedFileCount);
                        sb.Append(Environment.NewLine);
                        sb.Append(Environment.NewLine);


                        sb.Append(Resources.strTotalDataSizeCountEventLog);
                        sb.Append(GetStatus().TotalDataSize);
                        sb.Append(Environment.NewLine);

                        sb.Append(Resources.strTotalUploadedFileSizeCountEventLog);
                        sb.Append(GetStatus().TotalUploadedFileSize);
                        sb.Append(Environment.NewLine);

                        sb.Append(Resources.strJobResultEventLog);
                        sb.Append(GetBackupStatus());
                        sb.Append(Environment.NewLine);
                        sb.Append(Environment.NewLine);

                        if (Plan.Actions != null)
                        {
                            bool actionsRan = false;
                            // An action is listed only if it exists, is enabled and actually ran.
                            // A blank line follows only when at least one action was listed.
                            if (Plan.Actions.Pre != null && Plan.Actions.Pre.Enabled && Plan.Actions.Pre.Executed)
                            {
                                sb.AppendFormat(Resources.strEventLogPreActionResult, Plan.Actions.Pre.CommandLine);
                                sb.Append(Environment.NewLine);

                                sb.AppendFormat(Resources.strOperationResultCaption, Plan.Actions.Pre.Failed ? Resources.strOperationResultFailedState : Resources.strOperationResultSuccessState);
                                sb.Append(Environment.NewLine);

                                actionsRan = true;
                            }

                            if (Plan.Actions.Post != null && Plan.Actions.Post.Enabled && Plan.Actions.Post.Executed)
                            {
                                sb.AppendFormat(Resources.strEventLogPostActionResult, Plan.Actions.Post.CommandLine);
                                sb.Append(Environment.NewLine);

                                sb.AppendFormat(Resources.strOperationResultCaption, Plan.Actions.Post.Failed ? Resources.strOperationResultFailedState : Resources.strOperationResultSuccessState);
                                sb.Append(Environment.NewLine);
                                actionsRan = true;
                            }

                            if (actionsRan)
                            {
                                sb.Append(Environment.NewLine);
                            }
                        }

                        Log2.ExecutionDump(Resources.strNotificationToEventLog);

                        try
                        {
                            // The event source is the product name, and the entry type is derived
                            // from the backup status.
                            EventLog.WriteEntry(EngineSettings.ProductName, sb.ToString(), this.GetEventLogType(this.GetBackupStatus()));
                        }
                        catch (Exception exception)
                        {
                            // Argument, invalid-operation and Win32 errors from the event log are
                            // logged, and the success message is still written. Any other
                            // exception is rethrown to the catch below.
                            if (exception is ArgumentException || exception is InvalidOperationException || exception is System.ComponentModel.Win32Exception)
                            {
                                Log2.ExecutionDump(Resources.strExceptionOccurredOnReportToEventLog, exception);
                            }
                            else
                            {
                                throw;
                            }
                        }

                        Log2.ExecutionDump(Resources.strEventLogSuccessMessage);
                    }
                }
            }
            catch (Exception e)
            {
                // Event log failures are logged here and never propagate out of OnFinished.
                Log2.LogError(Resources.strErrorReportToEventLog, e);
            }
        }
        catch (Exception e)
        {
            Log2.LogError(Resources.strErrorReport, e);
        }
        finally
        {
            // Runs on every exit path, including the early returns.
            this.SetLastNotificationTime(DateTime.Now);
        }
    }
}
