/*
 * Runs one file backup plan for a concrete engine subclass. Execute scans the plan items with an
 * executor the subclass creates, feeds every entry it finds into a FileBackupQueue, and waits for
 * the copiers. It then runs retention deletes and updates any import job's saved state. Queue
 * growth is bounded by pausing and resuming the executor from queue events, using two thresholds
 * from EngineSettings. When the run ends, OnFinished can upload an XSLT-rendered detailed report
 * and builds an error summary from the queue entries. It then reports the totals through SMTP
 * statistics, a notification service and the Windows event log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.BackupService;
using TorbeRo.Backup.Engine.PlanHistory;
using TorbeRo.Backup.Engine.Status;
using TorbeRo.Backup.Engine.Status.Error;
using TorbeRo.Backup.Engine.Utils.Report;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.WebService;
using TorbeRo.Backup.Engine.PlanHistory.SqliteDatabaseAccessor;
using TorbeRo.Backup.Engine.Veeam.VeeamReport;
using TorbeRo.Base.Schedule;
using TorbeRo.S3Client.ImportExport;
using TorbeRo.S3Client.ImportExport.Data;
using TorbeRo.Backup.Engine.Properties;

/// <summary>
/// Shared run state lives in the fields below. Execute fills Transfer, the import flags and the
/// retention results, and OnFinished, the JSON report builder and the detailed report read them
/// afterwards. Any of these readers can run after a run that stopped early, so each one copes with
/// values that were never set.
/// </summary>
internal abstract class PlanBackupEngine : BackupTaskBase
{
    /// <summary>
    /// Stays null until Execute creates it through CreateFileExecutor. Interrupt,
    /// ComputeExecutionStatus and CountFailedFiles each check it for null, so they still work when
    /// the run ends before the scan starts.
    /// </summary>
    protected ExecutorBase Transfer;

    /// <summary>
    /// Set in Execute when the saved import status is ImportedDataToDevice or
    /// WaitForImportMorePackets. While it is true, the continuous-backup hooks are skipped, and the
    /// import status is advanced after the upload. OnFinished overwrites it from m_importInfo
    /// before it fills the SMTP statistics.
    /// </summary>
    private bool m_importBackupToDisk;
    /// <summary>
    /// When true, the last step of Execute replaces the status description with the plan's import
    /// status text.
    /// </summary>
    private bool m_updateImportStatus;
    /// <summary>
    /// Created only when the import capability check passes and the plan has ImportSettings.
    /// Otherwise it stays null, and OnFinished then sends empty strings for every import field.
    /// </summary>
    private ImportBackupPlanInfo m_importInfo;
    /// <summary>
    /// Read from the delete task only after EnumerateFilesToDelete has been enumerated to its end.
    /// It keeps its default of 0 when retention is skipped, interrupted or fails.
    /// </summary>
    private int m_daysLeftToDelete;
    /// <summary>
    /// Null until retention enumeration completes. OnFinished and CreateDetailedReport both check
    /// it for null before they use it.
    /// </summary>
    private List<DelayedPurgeItem> m_delayedPurgeItems;

    private readonly Plan m_plan;

    /// <summary>
    /// Holds the URL of the uploaded detailed report. GenerateDetailedReport first resets it to
    /// empty, so notifications carry an empty string when the report is disabled, unsupported,
    /// skipped for encrypted names, or fails.
    /// </summary>
    private string m_reportUrl = string.Empty;

    /// <summary>
    /// Saves FileSearchStarted and clears SearchFinished as soon as the engine is built, so the
    /// persisted status shows a search in progress even before Execute runs.
    /// </summary>
    public PlanBackupEngine(Plan Backup) :
        base(Backup)
    {
        m_plan = Backup;

        GetStatus().SearchFinished = false;
        GetStatus().Save(ExecutionStatus.FileSearchStarted);
    }

    /// <summary>
    /// Subclasses return the executor that scans the plan items and raises an item event for each
    /// entry it finds. Execute calls this once, after it has set the connection's backup options.
    /// </summary>
    protected abstract ExecutorBase CreateFileExecutor();

    protected override void Initialize()
    {
        base.Initialize();

        // The password is handed to PasswordSynchronizer only when the plan encrypts file names,
        // and only after the base initialization has finished.
        if (m_plan.UseFileNameEncryption)
        {
            PasswordSynchronizer.SetPassword(m_plan.EncryptionPassword);
        }
    }

    protected override void LogConnectionDetails()
    {
        base.LogConnectionDetails();

        Log2.Info(LogMessages.Messages.aE(), (object)m_plan.UseCompression);
    }

    /// <summary>
    /// Logs the run totals after the base version info, and the queue's request count and
    /// transferred bytes when a queue exists. Any exception is logged and swallowed, so a logging
    /// failure cannot change the outcome of the run.
    /// </summary>
    protected override void LogVersionInfo()
    {
        try
        {
            base.LogVersionInfo();

            string completedMessage = LogMessages.Messages.ae();

            Log2.Info(completedMessage,
                GetStatus().TotalScannedFileCount,
                SizeFormatter.Format(GetStatus().TotalScannedFileSize),
                GetStatus().TotalUploadedFileCount,
                SizeFormatter.Format(GetStatus().TotalUploadedFileSize),
                GetStatus().TotalDeletedFileCount,
                GetStatus().TotalFailedFileCount);

            if (Session != null)
            {
                string consumptionMessage = LogMessages.Messages.aF();

                Log2.Info(consumptionMessage,
                    Session.GetRequestCount(),
                    Session.GetTransferredSize(),
                    SizeFormatter.Format(Session.GetTransferredSize()));
            }
        }
        catch (Exception ex)
        {
            Log2.Error((object)LogMessages.Messages.G(), ex);
        }
    }

    /// <summary>
    /// Returns three paths whose saved cloud copies are checked for old versions: the path from
    /// LicenseLimits.A(Plan), the engine settings file and the UI settings file.
    /// EnumerateFilesToDelete uses only the file name part of each.
    /// </summary>
    private IEnumerable<string> GetConfigurationFiles()
    {
        List<string> list = new List<string>();

        list.Add(LicenseLimits.A(Plan));

        list.Add(EngineSettings.FileName);
        list.Add(EngineSettings.UISettings);

        return list;
    }

    /// <summary>
    /// Lazy sequence consumed one item at a time by UploadFiles. It yields the planner's files to
    /// delete first, then, when the plan is saved in the cloud, old versions of the saved
    /// configuration files. The days-left value and the delayed purge items are read from the task
    /// only after the caller has consumed the whole sequence.
    /// </summary>
    private IEnumerable<FileToDelete> EnumerateFilesToDelete()
    {
        FileCleanupPlanner lister = new FileCleanupPlanner(m_plan, Scanner, GetMutex());
        // The same planner object is used through two references: the DeleteTaskBase reference for
        // cancellation, the main file list and the retention results, and lister for
        // GetVersionsToDelete.
        DeleteTaskBase deleteTask = lister;
        deleteTask.SetCanceller(Canceller);

        foreach (FileToDelete currentFile in deleteTask.GetFilesToDelete())
        {
            // An interruption ends the sequence without an exception. That also skips the
            // configuration versions and leaves the two retention fields below unchanged.
            if (IsInterrupted())
            {
                yield break;
            }

            yield return currentFile;
        }

        if (m_plan.SavePlanInCloud)
        {
            foreach (string configFolderName in GetConfigurationFiles())
            {
                // Joins the configuration folder name and the bare file name through a format
                // template. The local folder of each configuration file therefore has no effect on
                // the history lookup.
                string historyPath = string.Format(LogMessages.Messages.be(),
                    HistoryPathHelper.ConfigurationFolderName,
                    PathHelper.GetFileName(configFolderName));

                // Scanner is cast to ConnectionSession to reach the plan history. A configuration
                // file that was never saved has no history entry and is skipped.
                TorbeRo.Backup.Engine.PlanHistory.File historyFile = ((ConnectionSession)Scanner).GetHistory().FindFile(historyPath);
                if (historyFile == null)
                {
                    continue;
                }

                foreach (FileToDelete savedFile in lister.GetVersionsToDelete(historyFile, true))
                {
                    yield return savedFile;
                }
            }
        }

        // This line and the next run only when the consumer iterates to the end without hitting
        // the yield break above. Otherwise m_daysLeftToDelete stays 0 and m_delayedPurgeItems
        // stays null.
        m_daysLeftToDelete = deleteTask.GetDaysLeft();
        m_delayedPurgeItems = deleteTask.GetDelayedItems();
    }

    /// <summary>
    /// The order matters here. The detailed report may add a failed upload entry to Session.GetEntries().
    /// GetErrorMessage reads that list. Only after both steps is the list cleared.
    /// </summary>
    protected override void OnFinished()
    {
        GenerateDetailedReport();

        string errorMessage = GetErrorMessage();
        ImportBackupPlanInfo importInfo = m_importInfo;
        // daysLeft is 0 whenever retention did not run to completion, because the field keeps its
        // default. The event log text then leaves out the days-left line.
        int daysLeft = m_daysLeftToDelete;

        if (Session != null)
        {
            Session.GetEntries().Clear();
        }

        FatalException = null;
        Log2.Info((object)LogMessages.Messages.af());

        try
        {
            // These early returns still pass through the finally block, so the last notification
            // time is updated even when nothing is sent.
            if (Plan == null || GetStatus() == null)
            {
                return;
            }

            // This stays -1. The per-item purge days are sent separately through statsResult.SetDaysLeftToPurge.
            int daysLeftToPurge = -1;

            if (Connection == null)
            {
                return;
            }

            // Stays -1 unless differential upload is on and the connection supports the
            // differential mode for this plan type, simple or advanced. In that case it equals the
            // total uploaded size, and the event log prints it only when it is above 0.
            long diffSize = -1;

            if (m_plan.UseDifferentialUpload)
            {
                if ((m_plan.IsSimple && Connection.IsSupportSimpleDifferential) ||
                    (!m_plan.IsSimple && Connection.IsSupportAdvancedDifferential))
                {
                    diffSize = GetStatus().TotalUploadedFileSize;
                }
            }

            // Adds files skipped for size and scan errors to the status failure count. For
            // example, 2 failed uploads, 1 oversize skip and 3 scan errors give 6.
            int total_failed = CountFailedFiles();

            BackupNotificationFiles notification = new BackupNotificationFiles();
            FillNotification(notification, errorMessage, true);
            notification.FilesCopied = GetStatus().TotalUploadedFileCount;
            notification.FilesFailed = total_failed;
            notification.FilesScanned = GetStatus().TotalScannedFileCount;
            notification.FilesToBackup = GetStatus().TotalFileCount;
            notification.DataCopied = GetStatus().TotalUploadedFileSize;
            notification.DataToBackup = GetStatus().TotalDataSize;
            notification.DataScanned = GetStatus().TotalScannedFileSize;
            notification.DiffDataToBackup = diffSize;
            notification.DetailedReportUrl = m_reportUrl;
            notification.DaysLeftToDelete = daysLeft;

            notification.ImportBackupPlanInfo = importInfo;
            // DaysLeftToPurge is the smallest per-item value, raised to at least 1. For example,
            // items with 5, 0 and -2 days give -2, which becomes 1. With no delayed items, neither
            // field is set here.
            if (m_delayedPurgeItems != null && m_delayedPurgeItems.Count > 0)
            {
                notification.DelayPurgeFiles = m_delayedPurgeItems.Count;
                notification.DaysLeftToPurge = m_delayedPurgeItems.Min(item => GetDaysLeftToPurge(item));

                if (notification.DaysLeftToPurge < 1)
                {
                    notification.DaysLeftToPurge = 1;
                }
            }

            if (ShouldNotify())
            {
                try
                {
                    Log2.Info((object)LogMessages.Messages.aG());

                    // When the BackupCapabilities.N() check and the SMTP setting both hold, the
                    // statistics go through NotificationSender. Otherwise the whole notification
                    // object goes to NotificationService.
                    if (BackupCapabilities.N() &&
                        EngineSettings.Instance.NotificationSettings.UseSMTPServer)
                    {
                        bool isAWSUsed = false;
                        string importPlanStatus = string.Empty;
                        string jobID = string.Empty;
                        string jobCreationDate = string.Empty;
                        string locationStatus = string.Empty;
                        string progressStatus = string.Empty;

                        // The import values stay empty strings when no import ran.
                        // m_importBackupToDisk is refreshed from the import info here before it is
                        // passed on.
                        if (importInfo != null)
                        {
                            isAWSUsed = importInfo.IsAWSUsed;
                            m_importBackupToDisk = importInfo.ImportBackupToDisk;

                            importPlanStatus = importInfo.ImportBackupPlanStatus.ToString();
                            jobID = importInfo.JobID;
                            jobCreationDate = importInfo.JobCreationDate.ToString();

                            locationStatus = importInfo.ImportDeviceLocationStatus.ToString();
                            progressStatus = importInfo.ImportJobProgressStatus.ToString();
                        }

                        NotificationSender statsResult = BuildNotification(errorMessage, true);
                        // Both values come from the notification object filled above, so the
                        // minimum of 1 applies on the SMTP path as well.
                        statsResult.SetDelayPurgeFiles(notification.DelayPurgeFiles);
                        statsResult.SetDaysLeftToPurge(notification.DaysLeftToPurge);
                        statsResult.FillBackupStatistics(
                            GetStatus().TotalUploadedFileCount,
                            total_failed,
                            GetStatus().TotalScannedFileCount,
                            GetStatus().TotalFileCount,
                            GetStatus().TotalUploadedFileSize,
                            GetStatus().TotalDataSize,
                            GetStatus().TotalScannedFileSize,
                            daysLeftToPurge,
                            daysLeft,
                            diffSize,
                            isAWSUsed,
                            m_importBackupToDisk,
                            importPlanStatus,
                            jobID,
                            jobCreationDate,
                            locationStatus,
                            progressStatus,
                            m_reportUrl);
                    }
                    else
                    {
                        NotificationService.BackupFilesNotification(notification);
                    }
                }
                catch (Exception e)
                {
                    // A failure on either notification path is only logged. The Windows event log
                    // step below still runs.
                    Log2.Error((object)LogMessages.Messages.ag(), e);
                }
            }

            try
            {
                if (Plan.WindowsEventLogNotification != null
                    && Plan.WindowsEventLogNotification.SendNotification)
                {
                    Log2.Info((object)LogMessages.Messages.aH());

                    // && binds tighter than ||, so an entry is written when OnlyOnFailure is
                    // false, or when it is true and the backup status is Failed.
                    if (Plan.WindowsEventLogNotification.OnlyOnFailure && GetBackupStatus() == BackupStatuses.Failed
                        || (Plan.WindowsEventLogNotification.OnlyOnFailure == false))
                    {
                        // Builds plain text one line at a time, each line a label followed by a
                        // value, with blank lines between groups. Sizes appear as raw byte counts,
                        // unlike the formatted sizes written to the log.
                        StringBuilder message = new StringBuilder();
                        message.Append(LogMessages.Messages.ah());
                        message.Append(EngineSettings.ProductName);

                        message.Append(Environment.NewLine);

                        message.Append(LogMessages.Messages.aI());
                        message.Append(EngineSettings.GetEngineVersion());
                        message.Append(Environment.NewLine);

                        message.Append(LogMessages.Messages.ai());
                        message.Append(Plan.Name);
                        message.Append(Environment.NewLine);

                        message.Append(LogMessages.Messages.aJ());
                        message.Append(Plan.GetActualConnection().BackupPath);
                        message.Append(Environment.NewLine);

                        message.Append(LogMessages.Messages.aj());
                        message.Append(Plan.GetActualConnection().Bucket);
                        message.Append(Environment.NewLine);

                        message.Append(Environment.NewLine);

                        message.Append(LogMessages.Messages.aK());
                        message.Append(DurationFormatter.Format(GetStatus().ElapsedTime));
                        message.Append(Environment.NewLine);

                        if (!string.IsNullOrEmpty(EngineSettings.Instance.NotificationSettings.UserName))
                        {
                            message.Append(LogMessages.Messages.ak());
                            message.Append(EngineSettings.Instance.NotificationSettings.UserName);
                            message.Append(Environment.NewLine);
                        }

                        if (!string.IsNullOrEmpty(EngineSettings.Instance.NotificationSettings.Email))
                        {
                            message.Append(LogMessages.Messages.aL());
                            message.Append(EngineSettings.Instance.NotificationSettings.Email);
                            message.Append(Environment.NewLine);
                        }

                        message.Append(Environment.NewLine);

                        message.Append(LogMessages.Messages.al());
                        message.Append(GetStatus().TotalScannedFileCount);
                        message.Append(Environment.NewLine);

                        message.Append(LogMessages.Messages.aM());
                        message.Append(GetStatus().TotalFileCount);
                        message.Append(Environment.NewLine);

                        message.Append(LogMessages.Messages.am());
                        message.Append(GetStatus().TotalUploadedFileCount);
                        message.Append(Environment.NewLine);

                        message.Append(LogMessages.Messages.aN());
                        message.Append(total_failed);
                        message.Append(Environment.NewLine);

                        message.Append(Environment.NewLine);

                        message.Append(LogMessages.Messages.an());
                        message.Append(GetStatus().TotalScannedFileSize);
                        message.Append(Environment.NewLine);

                        message.Append(LogMessages.Messages.aO());
                        message.Append(GetStatus().TotalDataSize);
                        message.Append(Environment.NewLine);

                        message.Append(LogMessages.Messages.ao());
                        message.Append(GetStatus().TotalUploadedFileSize);
                        message.Append(Environment.NewLine);

                        if (diffSize > 0)
                        {
                            message.Append(LogMessages.Messages.aP());
                            message.Append(diffSize);
                            message.Append(Environment.NewLine);
                        }

                        message.Append(Environment.NewLine);

                        message.Append(LogMessages.Messages.ap());
                        message.Append(GetBackupStatus());

                        message.Append(Environment.NewLine);
                        message.Append(Environment.NewLine);

                        // The days-left line appears only for a positive value below int.MaxValue.
                        // The 0 kept when retention did not finish is excluded.
                        if (daysLeft > 0 && daysLeft < int.MaxValue)
                        {
                            message.AppendFormat(LogMessages.Messages.aQ(), daysLeft);
                            message.Append(Environment.NewLine);
                            message.Append(Environment.NewLine);
                        }

                        // A pre or post action is listed only if it is enabled and was actually
                        // executed. A blank line follows the block only when at least one action
                        // was listed.
                        if (Plan.Actions != null)
                        {
                            bool containActions = false;

                            if (Plan.Actions.Pre != null
                                && Plan.Actions.Pre.Enabled
                                && Plan.Actions.Pre.Executed)
                            {
                                message.AppendFormat(LogMessages.Messages.aq(),
                                                     Plan.Actions.Pre.CommandLine);
                                message.Append(Environment.NewLine);
                                message.AppendFormat(LogMessages.Messages.aR(),
                                                     Plan.Actions.Pre.Failed
                                                         ? LogMessages.Messages.aS()
                                                         : LogMessages.Messages.ar());
                                message.Append(Environment.NewLine);

                                containActions = true;
                            }

                            if (Plan.Actions.Post != null
                                && Plan.Actions.Post.Enabled
                                && Plan.Actions.Post.Executed)
                            {
                                message.AppendFormat(LogMessages.Messages.@as(),
                                                     Plan.Actions.Post.CommandLine);
                                message.Append(Environment.NewLine);
                                message.AppendFormat(LogMessages.Messages.aT(),
                                                     Plan.Actions.Post.Failed
                                                         ? LogMessages.Messages.aS()
                                                         : LogMessages.Messages.ar());
                                message.Append(Environment.NewLine);

                                containActions = true;
                            }

                            if (containActions)
                            {
                                message.Append(Environment.NewLine);
                            }
                        }

                        Log2.Info((object)LogMessages.Messages.at());
                        try
                        {
                            // The entry type is derived from the backup status by GetEventLogType.
                            // Argument, invalid-operation and Win32 errors from this write are
                            // only logged at info level. Any other exception is rethrown to the
                            // outer catch, which logs it as an error.
                            System.Diagnostics.EventLog.WriteEntry(EngineSettings.ProductName, message.ToString(), GetEventLogType(GetBackupStatus()));
                        }
                        catch (Exception e)
                        {
                            if (e is ArgumentException ||
                                e is InvalidOperationException ||
                                e is System.ComponentModel.Win32Exception)
                            {
                                Log2.Info((object)LogMessages.Messages.aU(), e);
                            }
                            else
                            {
                                throw;
                            }
                        }
                        Log2.Info((object)LogMessages.Messages.au());
                    }
                }
            }
            catch (Exception e)
            {
                Log2.Error((object)LogMessages.Messages.aV(), e);
            }
        }
        catch (Exception ex)
        {
            Log2.Error((object)LogMessages.Messages.av(), ex);
        }
        finally
        {
            // Runs on every exit path. CreateDetailedReport uses this time as the start of its
            // event window, so the next report covers only events after this moment.
            SetLastNotificationTime(DateTime.Now);
        }
    }

    /// <summary>
    /// When the base license check fails and the JSON report applies, the post action still runs
    /// with the report URL suppressed, and the status is saved as Failed. Without the report, the
    /// method just returns false.
    /// </summary>
    protected override bool CheckLicense()
    {
        if (!base.CheckLicense())
        {
            if (IsReportRequired())
            {
                RunPostAction(true);
                GetStatus().Save(ExecutionStatus.Failed);
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// True only when the capability check passes and an enabled post action's command line
    /// contains a fixed marker string. Callers must ensure that Plan.Actions is non-null and that
    /// an enabled post action has a command line.
    /// </summary>
    public bool IsReportRequired()
    {
        return BackupCapabilities.j() &&
               Plan.Actions.Post != null &&
               Plan.Actions.Post.Enabled &&
               Plan.Actions.Post.CommandLine.Contains(LogMessages.Messages.aW());
    }

    /// <summary>
    /// Returns an empty string unless IsReportRequired holds. Otherwise it adds records for the
    /// license state, the computed error, the upload outcome and the deletion outcome. It then sets
    /// the job result to the worst record status, where Error beats Warning and Warning beats
    /// Success, and serializes the job to JSON.
    /// </summary>
    private string BuildJsonReport()
    {
        string json = string.Empty;
        if (IsReportRequired())
        {
            BaseError error;
            // Passing false suppresses the warning and error log lines in the override below,
            // because this status is computed only to build the report.
            ExecutionStatus currentStatus = ComputeExecutionStatus(false, out error);
            int backupFailedFileCount = CountFailedFiles();

            VeeamJob job = new VeeamJob();
            job.Command.EndTime = DateTime.Now;
            job.Command.StartTime = GetStatus().LastRunTime;

            bool licenseMessageAdded = false;
            // When the LicenseGate check fails, one error record is added, and the upload summary
            // record below is left out.
            if (!LicenseGate<LicenseEdition>.B())
            {
                VeeamLogRecord record = new VeeamLogRecord();
                record.SetStatus(VeeamRecordStatus.Error);
                record.Message = LogMessages.Messages.aw();

                job.Command.Records.Add(record);
                licenseMessageAdded = true;
            }
            else
            {
                try
                {
                    DateTime expireTime = LicenseExpiry.H();
                    // A record is added only when expiry falls within LicenseExpiry.B() days from
                    // now. Before expiry it is a warning with the whole days left, so 3.7 days
                    // becomes 3 through the int cast. After expiry it is an error.
                    if (DateTime.Now.AddDays(LicenseExpiry.B()) > expireTime)
                    {
                        VeeamLogRecord record = new VeeamLogRecord();
                        if (DateTime.Now < expireTime)
                        {
                            record.SetStatus(VeeamRecordStatus.Warning);
                            record.Message = string.Format(LogMessages.Messages.aX(),
                                             (int)expireTime.Subtract(DateTime.Now).TotalDays);
                        }
                        else
                        {
                            record.SetStatus(VeeamRecordStatus.Error);
                            record.Message = LogMessages.Messages.aw();
                        }

                        job.Command.Records.Add(record);
                    }
                }
                catch (Exception e)
                {
                    // A failure while reading the expiry is logged, and the report then carries no
                    // expiry record.
                    Log2.Error((object)LogMessages.Messages.U(), e);
                }
            }

            // The computed error becomes an Error record when the status is Failed and a Warning
            // record for any other status.
            if (error != null)
            {
                VeeamLogRecord record = new VeeamLogRecord();
                if (currentStatus == ExecutionStatus.Failed)
                {
                    record.SetStatus(VeeamRecordStatus.Error);
                }
                else
                {
                    record.SetStatus(VeeamRecordStatus.Warning);
                }

                record.Message = error.Message;

                job.Command.Records.Add(record);
            }

            if (!licenseMessageAdded)
            {
                // The upload summary is added when nothing failed or something was uploaded. For
                // example, 0 failed gives Success, and 2 failed with 5 uploaded gives Warning.
                if (backupFailedFileCount == 0 || GetStatus().TotalUploadedFileCount > 0)
                {
                    VeeamLogRecord record = new VeeamLogRecord();
                    if (backupFailedFileCount == 0 && GetStatus().TotalUploadedFileCount >= 0)
                    {
                        record.SetStatus(VeeamRecordStatus.Success);
                    }
                    else if (backupFailedFileCount > 0 && GetStatus().TotalUploadedFileCount > 0)
                    {
                        record.SetStatus(VeeamRecordStatus.Warning);
                    }
                    else if (backupFailedFileCount > 0 && GetStatus().TotalUploadedFileCount == 0)
                    {
                        record.SetStatus(VeeamRecordStatus.Error);
                    }

                    record.Message = string.Format(LogMessages.Messages.ax(),
                                                   GetStatus().TotalUploadedFileCount,
                                                   SizeFormatter.Format(GetStatus().TotalUploadedFileSize),
                                                   GetStatus().TotalFileCount
                                                   );

                    job.Command.Records.Add(record);
                }
            }

            // The deletion record appears only when deletes were planned. It is Success only when
            // every planned delete happened, so 10 planned and 9 deleted give Error.
            if (GetStatus().TotalFilesToDeleteCount > 0)
            {
                VeeamLogRecord record = new VeeamLogRecord();
                if (GetStatus().TotalFilesToDeleteCount == GetStatus().TotalDeletedFileCount)
                {
                    record.SetStatus(VeeamRecordStatus.Success);
                }
                else
                {
                    record.SetStatus(VeeamRecordStatus.Error);
                }

                record.Message = string.Format(LogMessages.Messages.aY(),
                                               GetStatus().TotalDeletedFileCount,
                                               GetStatus().TotalFilesToDeleteCount);

                job.Command.Records.Add(record);
            }

            // Folds the records into the worst status. With no records at all, the result stays
            // Success.
            VeeamRecordStatus totalResult = VeeamRecordStatus.Success;

            foreach (VeeamLogRecord record in job.Command.Records)
            {
                if (record.StatusEnum == VeeamRecordStatus.Error)
                {
                    totalResult = VeeamRecordStatus.Error;
                }
                else if (record.StatusEnum == VeeamRecordStatus.Warning && totalResult != VeeamRecordStatus.Error)
                {
                    totalResult = VeeamRecordStatus.Warning;
                }
            }

            job.Command.SetResult(totalResult);

            json = VeeamReportWriter.ToJson(job);

            Log2.Info(LogMessages.Messages.ay(), (object)json);
        }

        return json;
    }

    /// <summary>
    /// Appends the JSON report and two fixed lines to the post action's standard input before the
    /// base runs the action. With no report, nothing is appended. Any exception, including one from
    /// the base call, is logged and not rethrown.
    /// </summary>
    protected override void RunPostAction(bool notUseReportUrl = false)
    {
        try
        {
            string report = BuildJsonReport();

            if (!string.IsNullOrEmpty(report))
            {
                Plan.Actions.Post.StandardInput.Add(report);
                Plan.Actions.Post.StandardInput.Add(
                    LogMessages.Messages.aZ());
                Plan.Actions.Post.StandardInput.Add(
                    LogMessages.Messages.az());
            }

            base.RunPostAction(notUseReportUrl);
        }
        catch (Exception e)
        {
            Log2.Error((object)LogMessages.Messages.BA(), e);
        }
    }

    /// <summary>
    /// Serializes interrupts on SyncRoot. A call that finds Interrupted already set returns at
    /// once. Otherwise the base interrupt runs and the executor is stopped, and a Stop failure is
    /// only logged, so the lock is still released.
    /// </summary>
    internal override void Interrupt(EngineInterruptedReason reason)
    {
        bool lockTaken = false;
        object locker = null;
        try
        {
            // The lockTaken overload lets the finally block call Exit only when the lock was
            // actually acquired.
            Monitor.Enter(locker = SyncRoot, ref lockTaken);
            if (Interrupted)
            {
                return;
            }
            base.Interrupt(reason);

            if (Transfer != null)
            {
                try
                {
                    Transfer.Stop();
                    Log2.Warning((object)LogMessages.Messages.Ba());
                }
                catch (Exception ex)
                {
                    Log2.Error((object)LogMessages.Messages.BB(), ex);
                }
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(locker);
            }
        }
    }

    /// <summary>
    /// Checks conditions in a fixed order and returns at the first match. An import error gives
    /// FinishedWithError if anything was uploaded, else Failed. A reached size limit gives Failed.
    /// Scan errors, then size-skipped files, give FinishedWithError. Otherwise the base decides.
    /// Here checkIfCanceled only controls the log lines.
    /// </summary>
    protected override ExecutionStatus ComputeExecutionStatus(bool checkIfCanceled, out BaseError error)
    {
        if (InterruptReason == EngineInterruptedReason.ImportError)
        {
            if (GetStatus().TotalUploadedFileCount > 0)
            {
                if (checkIfCanceled)
                {
                    Log2.Warning((object)LogMessages.Messages.Bb());
                }
                error = new ImportError(ErrorText.C());
                return ExecutionStatus.FinishedWithError;
            }

            if (checkIfCanceled)
            {
                Log2.Error((object)LogMessages.Messages.BC());
            }
            error = new GeneralError(ErrorText.b());
            return ExecutionStatus.Failed;
        }
        if (Transfer != null && Transfer.IsSizeLimitReached())
        {
            error = base.BuildExpectedError(checkIfCanceled);

            return ExecutionStatus.Failed;
        }
        if (Transfer != null && Transfer.GetScanErrorCount() > 0)
        {
            if (checkIfCanceled)
            {
                Log2.Warning((object)LogMessages.Messages.ab());
            }
            error = new GeneralError(ErrorText.c());
            return ExecutionStatus.FinishedWithError;
        }
        if (Transfer != null && Transfer.GetSkippedForSizeCount() > 0)
        {
            if (checkIfCanceled)
            {
                Log2.Warning((object)LogMessages.Messages.aC());
            }
            error = new GeneralError(ErrorText.e());
            return ExecutionStatus.FinishedWithError;
        }

        return base.ComputeExecutionStatus(checkIfCanceled, out error);
    }

    /// <summary>
    /// Runs its phases in this order: import job bookkeeping, continuous-backup preparation,
    /// scanning into the queue and waiting for the copiers, retention deletes, continuous-backup
    /// follow-up, then the import status update. Most phases after the first run only while
    /// InterruptReason is still NotInterrupted.
    /// </summary>
    protected override void Execute()
    {
        PrepareSync(true);

        // The saved status for the job ID picks the path. For WaitForCompletion, the S3 connection
        // is asked for the job's progress. A Completed or ProcessErrors job has its saved status
        // replaced with AbortImport, and any other progress only flags the description for update.
        if (BackupCapabilities.Y() && (m_plan.ImportSettings != null))
        {
            m_importInfo = new ImportBackupPlanInfo();
            m_importInfo.IsAWSUsed = true;

            ImportStatus jobStatus = BaseDatabaseUtil.GetImportStatus(m_plan.ImportSettings.JobID);
            m_importInfo.ImportBackupPlanStatus = SizeFormatter.Format(jobStatus);
            m_importInfo.JobID = m_plan.ImportSettings.JobID;

            if (jobStatus == ImportStatus.WaitForCompletion)
            {
                GetStatusResult importJobStatus = ((S3Connection)Plan.GetActualConnection()).GetImportJobStatus(m_plan.ImportSettings.JobID);
                m_importInfo.JobCreationDate = importJobStatus.CreationDate;
                m_importInfo.ImportDeviceLocationStatus = SizeFormatter.Format(importJobStatus.LocationCode);
                m_importInfo.ImportJobProgressStatus = SizeFormatter.Format(importJobStatus.ProgressCode);

                Log2.Info(LogMessages.Messages.Bc(), (object)importJobStatus.LocationMessage);
                Log2.Info(LogMessages.Messages.BD(), (object)importJobStatus.ProgressMessage);
                if (!string.IsNullOrEmpty(importJobStatus.WarningMessage))
                {
                    Log2.Warning(LogMessages.Messages.Bd(), (object)importJobStatus.WarningMessage);
                }

                if (importJobStatus.ProgressCode == JobProgressStatus.Completed || importJobStatus.ProgressCode == JobProgressStatus.ProcessErrors)
                {
                    Log2.Warning(LogMessages.Messages.BE(), new object[0]);

                    if (importJobStatus.ProgressCode == JobProgressStatus.ProcessErrors)
                    {
                        Log2.Fatal(LogMessages.Messages.Be(), new object[0]);
                    }

                    // Deletes the old record before saving the new one, so the job's stored status
                    // becomes AbortImport.
                    BaseDatabaseUtil.DeleteImportStatus(m_plan.ImportSettings.JobID);
                    BaseDatabaseUtil.SaveImportStatus(m_plan.ImportSettings.JobID, ImportStatus.AbortImport);
                }
                else
                {
                    m_updateImportStatus = true;
                }
            }
            else if (jobStatus == ImportStatus.ImportedDataToDevice || jobStatus == ImportStatus.WaitForImportMorePackets)
            {
                // ImportedDataToDevice or WaitForImportMorePackets means this run writes to the
                // import device. The account manager is also given the job ID.
                m_importBackupToDisk = true;
                m_updateImportStatus = true;

                ((AccountManager)Usage).SetImportJobID(m_plan.ImportSettings.JobID);
            }

            m_importInfo.ImportBackupToDisk = m_importBackupToDisk;
        }

        // Skipped for runs that write to an import device and for forced full backups. The same
        // condition guards AfterContinuousBackup. The base versions of both hooks throw
        // NotSupportedException, so a subclass used with continuous schedules must override both.
        if (InterruptReason == EngineInterruptedReason.NotInterrupted && m_importBackupToDisk == false && Plan.Schedule.RecurType == RecurType.Continuously && (m_plan.RuntimeForceFullBackup == false))
        {
            BeforeContinuousBackup();
        }

        if (InterruptReason == EngineInterruptedReason.NotInterrupted)
        {
            // FileSearchStarted is saved only when the current mode is none of these. A status
            // already in one of these modes keeps it.
            if (!ValueList.Contains(GetStatus().Mode, new object[]
                {
                    ExecutionStatus.CreateFileList,
                    ExecutionStatus.Failed,
                    ExecutionStatus.UploadCompleted,
                    ExecutionStatus.UploadCanceled,
                    ExecutionStatus.DeleteCalculated,
                    ExecutionStatus.DeleteCanceled
                }))
            {
                GetStatus().Save(ExecutionStatus.FileSearchStarted);
            }

            // The queue and all its handlers are set up before the scan, because OnItemProcessed
            // adds each scanned entry to the queue and checks its thresholds.
            Session = new FileBackupQueue(m_plan.ID, Usage, GetStatus());
            Session.AddRelockRequested(new EventHandler(OnRelockRequested));
            Session.AddStateChanged(new QueueStateHandler(OnQueueStateChanged));
            Session.AddChanged(new EventHandler<QueueChangedArgs>(OnQueueChanged));
            AddPausedHandler(new EventHandler(OnPaused));
            AddResumedHandler(new EventHandler(OnResumed));

            // Advanced plans get true here. Retention and the report upload later switch the
            // connection to other options, and GenerateDetailedReport restores these afterwards.
            Connection.SetBackupOptions(!m_plan.IsSimple, m_plan);
            Transfer = CreateFileExecutor();
            Transfer.SetRemainingBytes(RemainingBytes);
            Transfer.AddItemHandler(new EventHandler<ItemEventArgs<BackupEntry>>(OnItemProcessed));
            // SearchFinished is set only after Scan returns.
            Transfer.Scan(m_plan.Items, m_plan.ExcludedItems, m_plan.ID);

            GetStatus().SearchFinished = true;

            // Configuration files are added to the upload only when the plan is saved in the cloud
            // and the scan was not interrupted.
            if (InterruptReason == EngineInterruptedReason.NotInterrupted && m_plan.SavePlanInCloud)
            {
                AddFilesToReport(Transfer);
            }

            // Copiers are started only after Scan returns. Wait is then called only when the run
            // is still not interrupted.
            Session.StartCopiers();

            if (InterruptReason == EngineInterruptedReason.NotInterrupted)
            {
                Log2.Info((object)LogMessages.Messages.BF());
                Session.Wait();
                // The one-second pause comes after the queue call Wait().
                Thread.Sleep(1000);
            }
            else
            {
                Log2.Error((object)LogMessages.Messages.Bf());
            }
            Log2.Info((object)LogMessages.Messages.BG());
        }

        if (InterruptReason == EngineInterruptedReason.NotInterrupted)
        {
            // Retention deletes run only when the upload phase ended without an interruption.
            UploadFiles();
        }

        if (InterruptReason == EngineInterruptedReason.NotInterrupted && m_importBackupToDisk == false && Plan.Schedule.RecurType == RecurType.Continuously && (m_plan.RuntimeForceFullBackup == false))
        {
            AfterContinuousBackup();
        }

        // The description is cleared for every run. It is filled again only when
        // m_updateImportStatus is set.
        GetStatus().Description = string.Empty;

        if (BackupCapabilities.Y())
        {
            if (m_importBackupToDisk)
            {
                if (InterruptReason == EngineInterruptedReason.NotInterrupted)
                {
                    // Picks the import outcome from the counts. Uploads with failures save
                    // WaitForImportMorePackets and mark an import error. Uploads alone save
                    // WaitForCompletion. No uploads mark an import error without saving a status.
                    // For example, 12 uploaded and 1 failed give WaitForImportMorePackets.
                    if (GetStatus().UploadedFileCount > 0 && GetStatus().FailedFileCount > 0)
                    {
                        BaseDatabaseUtil.SaveImportStatus(m_plan.ImportSettings.JobID, ImportStatus.WaitForImportMorePackets);
                        InterruptReason = EngineInterruptedReason.ImportError;
                    }
                    else if (GetStatus().UploadedFileCount > 0)
                    {
                        BaseDatabaseUtil.SaveImportStatus(m_plan.ImportSettings.JobID, ImportStatus.WaitForCompletion);
                    }
                    else
                    {
                        InterruptReason = EngineInterruptedReason.ImportError;
                    }
                }

                // Whenever anything was uploaded, even after an interruption, the job's signature
                // file contents are written into the import device path.
                if (GetStatus().UploadedFileCount > 0)
                {
                    Log2.Warning(LogMessages.Messages.Bg(), new object[0]);

                    GetStatusResult result = ((S3Connection)Connection).GetImportJobStatus(m_plan.ImportSettings.JobID);
                    string signatureFilePath = PathHelper.Combine(m_plan.ImportSettings.DevicePath, LogMessages.Messages.BH());

                    FileHelper.WriteAllText(signatureFilePath, result.SignatureFileContents);
                }
            }

            if (m_updateImportStatus)
            {
                Log2.Info((object)LogMessages.Messages.Bh());
                GetStatus().Description = m_plan.GetImportStatusDescription();
            }
        }
    }

    protected virtual void BeforeContinuousBackup()
    {
        throw new NotSupportedException();
    }

    protected virtual void AfterContinuousBackup()
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// The ErrorHolder instance is released after the base disposal.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        ErrorHolder.GetInstance().Release();
    }

    /// <summary>
    /// Applies hysteresis to the pending queue count: the executor is paused at or above
    /// UploadQueueMaximumItemsIn and resumed at or below UploadQueueItemsOnContinue. With 1000 and
    /// 500, a pause at 1000 pending lasts until only 500 remain. If the maximum is not above the
    /// continue level, the error is logged, both settings are reset to 1000 and 500, and that call
    /// does nothing else.
    /// </summary>
    private void ManageUploadQueue()
    {
        if (InterruptReason == EngineInterruptedReason.NotInterrupted)
        {
            if (EngineSettings.Instance.UploadQueueMaximumItemsIn <= EngineSettings.Instance.UploadQueueItemsOnContinue)
            {
                Log2.Error((object)LogMessages.Messages.BI());
                EngineSettings.Instance.UploadQueueMaximumItemsIn = 1000;
                EngineSettings.Instance.UploadQueueItemsOnContinue = 500;
                return;
            }

            int cur = Session.GetPendingCount();
            // The IsPaused() check stops Pause() from being called again while the transfer is already
            // paused.
            if (cur >= EngineSettings.Instance.UploadQueueMaximumItemsIn && !Transfer.IsPaused())
            {
                Transfer.Pause();
                return;
            }

            if (cur <= EngineSettings.Instance.UploadQueueItemsOnContinue && Transfer.IsPaused())
            {
                Transfer.Resume();
            }
        }
    }

    /// <summary>
    /// Runs on every queue change, so pause and resume follow the pending count as the copiers
    /// drain it.
    /// </summary>
    private void OnQueueChanged(object sender, QueueChangedArgs e)
    {
        ManageUploadQueue();
    }

    /// <summary>
    /// A fatal queue state saves Failed, stops the executor and sets FatalError, which makes the
    /// later phases of Execute skip. Any other state only re-checks the queue thresholds.
    /// </summary>
    private void OnQueueStateChanged(object sender, QueueStateArgs e)
    {
        if (e.IsFatal())
        {
            GetStatus().Save(ExecutionStatus.Failed);
            Transfer.Stop();

            InterruptReason = EngineInterruptedReason.FatalError;
            return;
        }

        ManageUploadQueue();
    }

    /// <summary>
    /// Resets this run's delete counters first, so they read 0 when retention is skipped. Progress
    /// moves to 85 before retention and to 100 after it, but only when the run was not interrupted.
    /// </summary>
    protected void UploadFiles()
    {
        GetStatus().FilesToDeleteCount = 0;
        GetStatus().DeletedFileCount = 0;

        if (InterruptReason == EngineInterruptedReason.NotInterrupted)
        {
            GetStatus().Progress = 85;

            // Retention runs only when Session.GetException() is null.
            if (Session.GetException() == null)
            {
                // DeleteStarted is saved unless the mode already shows a finished or canceled
                // upload, or a calculated or canceled delete.
                if (!ValueList.Contains(GetStatus().Mode, new object[]
                    {
                        ExecutionStatus.UploadCompleted,
                        ExecutionStatus.UploadCanceled,
                        ExecutionStatus.DeleteCalculated,
                        ExecutionStatus.DeleteCanceled
                    }))
                {
                    GetStatus().Save(ExecutionStatus.DeleteStarted);
                }

                GetStatus().Progress = 85;

                // Retention uses the advanced backup options whatever the plan type.
                Connection.SetBackupOptions(true, m_plan);

                // Files arrive one at a time from the lazy enumeration. When the job's queue
                // reaches the maximum, the loop sleeps in one-second steps until the queue falls
                // below the continue level, checking for interruption on each step. With 1000 and
                // 500, it waits at 1000 until 499 remain.
                using (FileRetentionJob accessor = CreateTransfer(Usage, true))
                {
                    foreach (FileToDelete info in EnumerateFilesToDelete())
                    {
                        // An interruption leaves by exception. The using block still disposes the
                        // job, but FilesToDeleteCount and the retention fields are not updated.
                        ThrowIfInterrupted();

                        if (accessor.GetQueueLength() >= EngineSettings.Instance.UploadQueueMaximumItemsIn)
                        {
                            while (accessor.GetQueueLength() >= EngineSettings.Instance.UploadQueueItemsOnContinue)
                            {
                                if (Log2.IsDebugEnabled())
                                {
                                    Log2.Debug(LogMessages.Messages.Bi(), (object)accessor.GetQueueLength());
                                }

                                Thread.Sleep(1000);
                                ThrowIfInterrupted();
                            }
                        }

                        accessor.Enqueue(info);
                    }

                    // The requested count is read only after enumeration ends, and WaitForTransfer
                    // is called before the job is disposed.
                    GetStatus().FilesToDeleteCount = accessor.GetRequestedCount();
                    WaitForTransfer();
                }

                Log2.Info(LogMessages.Messages.BJ(), (object)GetStatus().FilesToDeleteCount);
            }

            GetStatus().Progress = 100;
        }
    }

    /// <summary>
    /// Each entry found by the scan is queued and the thresholds re-checked, so the scan can be
    /// paused as soon as the queue grows past its maximum. Exceptions propagate to the executor
    /// that raised the event.
    /// </summary>
    private void OnItemProcessed(object sender, ItemEventArgs<BackupEntry> e)
    {
        try
        {
            Session.Add(e.Item);
            ManageUploadQueue();
        }
        catch (Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// An error stored in the status wins. Otherwise the queue entries that did not complete are
    /// grouped by message and counted, giving one line per distinct message. Failures from missing
    /// files or denied access are left out, as are uploading or queued entries once the run was
    /// interrupted. For example, three failures with the same text give one line with count 3.
    /// </summary>
    private string GetErrorMessage()
    {
        if (GetStatus() != null && GetStatus().Error != null)
        {
            return GetStatus().Error.Message;
        }
        StringBuilder dump = new StringBuilder();
        try
        {
            if (Session != null)
            {
                Dictionary<string, int> items = new Dictionary<string, int>();

                // The lock is held while iterating, so other code that locks the same list cannot
                // change it during the loop.
                lock (Session.GetEntries())
                {
                    foreach (BackupEntry file in Session.GetEntries())
                    {
                        if (file.Kind != EngineEventKind.Completed)
                        {
                            string failedMessage = string.Empty;
                            if (file.Kind == EngineEventKind.Failed && file.Error != null
                                && !(file.Error is FileNotFoundException)
                                && !(file.Error is UnauthorizedAccessException))
                            {
                                failedMessage = file.Error == null ? LogMessages.Messages.BK() : file.Error.Message;
                            }
                            else if (file.Kind == EngineEventKind.DeleteFailed)
                            {
                                failedMessage = file.Error == null ? LogMessages.Messages.Bk() : file.Error.Message;
                            }
                            else if (file.Kind == EngineEventKind.Uploading && InterruptReason == EngineInterruptedReason.NotInterrupted)
                            {
                                failedMessage = LogMessages.Messages.BL();
                            }
                            else if (file.Kind == EngineEventKind.Queued && InterruptReason == EngineInterruptedReason.NotInterrupted)
                            {
                                failedMessage = LogMessages.Messages.Bl();
                            }

                            if (!string.IsNullOrEmpty(failedMessage))
                            {
                                if (items.ContainsKey(failedMessage))
                                {
                                    items[failedMessage]++;
                                }
                                else
                                {
                                    items[failedMessage] = 1;
                                }
                            }
                        }
                    }
                }

                foreach (KeyValuePair<string, int> entry in items)
                {
                    // Messages are trimmed only for output. Grouping uses the untrimmed text, so
                    // messages that differ only in surrounding whitespace get separate lines.
                    dump.AppendFormat(LogMessages.Messages.BM(), entry.Key.Trim(), entry.Value);
                    dump.AppendLine();
                }
            }
        }
        catch (Exception ex)
        {
            Log2.Error((object)LogMessages.Messages.Bm(), ex);
        }

        // Returns the collected text only when there is a plan and at least one line. Otherwise it
        // returns an empty string.
        if (dump.Length > 0 && Plan != null)
        {
            return dump.ToString();
        }

        return string.Empty;
    }

    /// <summary>
    /// Notifications, the JSON report and the detailed report all use this, so they show the same
    /// failed total. Without an executor, only the status count is used.
    /// </summary>
    protected int CountFailedFiles()
    {
        int total_failed = GetStatus().TotalFailedFileCount;
        if (Transfer != null)
        {
            total_failed += Transfer.GetSkippedForSizeCount();
            total_failed += Transfer.GetScanErrorCount();
        }
        return total_failed;
    }

    private void OnResumed(object sender, EventArgs e)
    {
        // Resuming saves CreateFileList as the status mode before the queue resumes. Pausing only
        // pauses the queue.
        GetStatus().Save(ExecutionStatus.CreateFileList);
        Session.Resume();
    }

    private void OnPaused(object sender, EventArgs e)
    {
        Session.Pause();
    }

    /// <summary>
    /// Runs only when the plan asks for a report and the connection can sign URLs, and does nothing
    /// when file names are encrypted. The report is written to a temp file and uploaded through a
    /// separate BackupExecutor with compression and advanced options. A private queue then copies
    /// it. If the copy completes, its URL and byte count are recorded. If not, the entry joins the
    /// main queue's entries so GetErrorMessage reports it.
    /// </summary>
    protected void GenerateDetailedReport()
    {
        m_reportUrl = string.Empty;

        if (Plan.Notification.GenerateReport && Connection.IsSupportSignedUrl)
        {
            try
            {
                string newReportPath = string.Empty;

                if (!m_plan.UseFileNameEncryption && GetStatus() != null && Scanner != null)
                {
                    ExchangeOperation part = null;

                    newReportPath = Path.GetTempFileName();
                    CreateDetailedReport(newReportPath);

                    BackupOptions reportOptions = new BackupOptions();
                    reportOptions.IsSimple = false;
                    reportOptions.UseCompression = true;
                    Connection.SetBackupOptions(false, reportOptions);

                    using (ExecutorBase uploader = new BackupExecutor(reportOptions, Scanner, Canceller, null, null))
                    {
                        // The handler captures the entry that the uploader raises for the report.
                        // If none is raised, part stays null and nothing is copied.
                        uploader.AddItemHandler(new EventHandler<ItemEventArgs<BackupEntry>>((sender, args) => { part = (ExchangeOperation)args.Item; }));
                        uploader.UploadReport(newReportPath, Plan.ID);
                    }

                    if (part != null)
                    {
                        BackupEntry entry = part;

                        // A fresh PlanStatus and an empty plan ID keep the report copy away from
                        // the plan's own counters. Only UploadedFileSize is added to explicitly
                        // below.
                        using (BackupFileQueue queue = new FileBackupQueue(Guid.Empty, Usage, new PlanStatus()))
                        {
                            queue.SetCanceller(Canceller);
                            queue.Add(entry);
                            queue.StartCopiers();
                            queue.Wait();
                        }

                        if (entry.Kind == EngineEventKind.Completed)
                        {
                            m_reportUrl = part.GetUrl();
                            GetStatus().UploadedFileSize += entry.TransferredSize;
                        }
                        else
                        {
                            Session.GetEntries().Add(entry);
                        }
                    }

                    // The temporary report file is removed after the copy attempt.
                    if (FileHelper.FileExists(newReportPath))
                    {
                        FileHelper.DeleteFile(newReportPath);
                    }
                }
            }
            catch (Exception ex)
            {
                Log2.Error((object)LogMessages.Messages.BN(), ex);
            }
            finally
            {
                // Restores the plan's own backup options whether or not the report succeeded,
                // because the report upload switched them to the report options.
                if (Connection != null)
                {
                    Connection.SetBackupOptions(!m_plan.IsSimple, m_plan);
                }
            }
        }
    }

    /// <summary>
    /// Builds an XML document in memory. The root element holds the plan settings and run totals as
    /// attributes. It has one child per error-log event since the last notification time and one
    /// per delayed purge item. The document is then transformed with the embedded XSLT resource
    /// into the file at reportPath.
    /// </summary>
    private void CreateDetailedReport(string reportPath)
    {
        Log2.Info(LogMessages.Messages.Bn(), (object)reportPath);
        // The event window starts at the last notification time, which OnFinished updates after
        // each run, so events from earlier runs are not repeated.
        IList<ErrorEvent> records = ErrorReporter.GetEntries(Plan.ID, OperationTypes.All, false, true, false, base.GetLastNotificationTime(), null);

        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Indent = true;
        settings.IndentChars = LogMessages.Messages.BO();

        TextWriter writer = new StringWriter();
        using (XmlWriter w = XmlWriter.Create(writer, settings))
        {
            w.WriteStartElement(LogMessages.Messages.Bo());

            Log2.Info((object)LogMessages.Messages.BP());

            // The engine's product name is written only when one of these capability checks
            // passes. Otherwise a fixed string is written.
            if (BackupCapabilities.U() || BackupCapabilities.W() ||
                BackupCapabilities.w())
            {
                w.WriteAttributeString(LogMessages.Messages.Bp(), EngineSettings.ProductName);
            }
            else
            {
                w.WriteAttributeString(LogMessages.Messages.Bp(), LogMessages.Messages.BQ());
            }

            w.WriteAttributeString(LogMessages.Messages.Bq(), Plan.Name);
            // Each boolean plan setting is written as one of two fixed strings, the first for true
            // and the second for false.
            w.WriteAttributeString(LogMessages.Messages.BR(), m_plan.IsSimple
                ? LogMessages.Messages.BS()
                : LogMessages.Messages.Br());
            w.WriteAttributeString(LogMessages.Messages.Bs(), m_plan.UseDifferentialUpload
                ? LogMessages.Messages.BS()
                : LogMessages.Messages.Br());
            w.WriteAttributeString(LogMessages.Messages.BT(), m_plan.UseEncryption
                ? LogMessages.Messages.BS()
                : LogMessages.Messages.Br());
            w.WriteAttributeString(LogMessages.Messages.Bt(), m_plan.UseFileNameEncryption
                ? LogMessages.Messages.BS()
                : LogMessages.Messages.Br());
            w.WriteAttributeString(LogMessages.Messages.BU(), m_plan.UseCompression
                ? LogMessages.Messages.BS()
                : LogMessages.Messages.Br());
            w.WriteAttributeString(LogMessages.Messages.Bu(),
                                   m_plan.GetActualConnection().DisplayName);
            // Start time and duration are both based on the last notification time, so the
            // duration covers the span from then to now.
            w.WriteAttributeString(LogMessages.Messages.BV(), SizeFormatter.FormatTime(base.GetLastNotificationTime()));
            w.WriteAttributeString(LogMessages.Messages.Bv(), SizeFormatter.FormatDuration(DateTime.Now.Subtract(base.GetLastNotificationTime())));
            w.WriteAttributeString(LogMessages.Messages.BW(),
                                   GetStatus().Error == null ? string.Empty : GetStatus().Error.ToString());
            w.WriteAttributeString(LogMessages.Messages.Bw(),
                                   GetStatus().TotalDeletedFileCount.ToString());
            w.WriteAttributeString(LogMessages.Messages.BX(),
                                   CountFailedFiles().ToString());
            w.WriteAttributeString(LogMessages.Messages.Bx(),
                                   GetStatus().TotalScannedFileCount.ToString());
            w.WriteAttributeString(LogMessages.Messages.BY(),
                                   GetStatus().TotalScannedFileSize.ToString());
            w.WriteAttributeString(LogMessages.Messages.By(),
                                   GetStatus().TotalFileCount.ToString());
            w.WriteAttributeString(LogMessages.Messages.BZ(),
                                   GetStatus().TotalDataSize.ToString());
            w.WriteAttributeString(LogMessages.Messages.Bz(),
                                   GetStatus().TotalUploadedFileCount.ToString());
            w.WriteAttributeString(LogMessages.Messages.bA(),
                                   GetStatus().TotalUploadedFileSize.ToString());

            Log2.Info((object)LogMessages.Messages.ba());

            // Each event becomes at most one element: a copy event with no message, a delete
            // event, or any other event that has a message, which gets a nested message element. A
            // copy event with a message falls through to the last branch. An event with no message
            // that is neither a copy nor a delete is left out.
            foreach (ErrorEvent item in records)
            {
                if (item.Operation == OperationTypes.Copy && string.IsNullOrEmpty(item.Message))
                {
                    w.WriteStartElement(LogMessages.Messages.bB());
                    w.WriteAttributeString(LogMessages.Messages.bB(),
                                           item.VersionTime.ToString());
                    w.WriteCData(item.File);
                    w.WriteEndElement();
                }
                else if (item.Operation == OperationTypes.Delete)
                {
                    w.WriteStartElement(LogMessages.Messages.bb());
                    w.WriteAttributeString(LogMessages.Messages.bB(),
                                           item.VersionTime.ToString());
                    w.WriteCData(item.File);
                    w.WriteEndElement();
                }
                else if (!string.IsNullOrEmpty(item.Message))
                {
                    // A write failure for one message is logged together with the message text,
                    // and the loop moves on to the next event.
                    try
                    {
                        w.WriteStartElement(LogMessages.Messages.bC());
                        w.WriteCData(item.File);
                        w.WriteStartElement(LogMessages.Messages.bc());
                        w.WriteCData(item.Message);
                        w.WriteEndElement();
                        w.WriteEndElement();
                    }
                    catch (Exception e)
                    {
                        Log2.Error((object)(LogMessages.Messages.bD() + item.Message), e);
                    }
                }
            }

            // Each delayed purge item records its deletion time and its days left under the plan's
            // actual retention delay.
            if (m_delayedPurgeItems != null)
            {
                foreach (DelayedPurgeItem versionInfo in m_delayedPurgeItems)
                {
                    w.WriteStartElement(LogMessages.Messages.bd());
                    w.WriteAttributeString(LogMessages.Messages.bB(), versionInfo.GetDeletedTime().ToString());
                    w.WriteAttributeString(LogMessages.Messages.bd(), versionInfo.GetDaysLeft(m_plan.ActualRetentionDelay).ToString());
                    w.WriteCData(versionInfo.GetPath());
                    w.WriteEndElement();
                }
            }

            // The root element is closed and the writer flushed before the string is read back for
            // the transform.
            w.WriteEndElement();
            w.Flush();
        }

        Log2.Info((object)LogMessages.Messages.bE());
        // The in-memory XML is read back through an XPathDocument and transformed without any XSLT
        // parameters.
        TextReader inputReader = new StringReader(writer.ToString());
        XslCompiledTransform transform = new XslCompiledTransform();

        using (TextReader xsltReader = new StringReader(Resources.backup_detailed_report))
        {
            using (XmlReader reader = XmlReader.Create(xsltReader))
            {
                transform.Load(reader);

                using (StreamWriter outputWriter = FileHelper.CreateText(reportPath))
                {
                    XPathDocument navigator = new XPathDocument(inputReader);
                    XPathNavigator document = navigator.CreateNavigator();

                    XsltArgumentList param = new XsltArgumentList();

                    transform.Transform(document, param, outputWriter);
                }
            }
        }

        writer.Dispose();
    }

    /// <summary>
    /// Returns the days left for one delayed item under the plan's actual retention delay.
    /// OnFinished uses it as the selector when it takes the minimum over all delayed items.
    /// </summary>
    private int GetDaysLeftToPurge(DelayedPurgeItem info)
    {
        return info.GetDaysLeft(m_plan.ActualRetentionDelay);
    }

    /// <summary>
    /// On the queue's relock request, the lock is acquired and then released straight away, in that
    /// order.
    /// </summary>
    private void OnRelockRequested(object sender, EventArgs e)
    {
        base.AcquireLock();
        ReleaseLock();
    }
}
