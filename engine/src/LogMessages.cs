/// <summary>
/// The plan runner's log and report texts. Each entry is the text its callers call for: format
/// strings have as many placeholders as the callers pass; some entries are names other code must
/// agree with (the plan lock prefix, file masks, the detailed report's XML names). Entries that
/// several callers use under other names forward to one text.
/// </summary>
public static class LogMessages
{
	/// <summary>
	/// Member names differ by case only (A and a are distinct entries), so a rename must keep the
	/// exact case.
	/// </summary>
	public static class Messages
	{
		// Run set-up and pipeline (PlanRunner)
		public static string A() { return "The settings have changed; the plan run is stopped."; }
		/// <summary>
		/// Prefix of the plan lock name. Every process that takes or checks the lock has to build
		/// the name from this same text, or it will not see a lock held under another prefix.
		/// </summary>
		public static string a() { return "TorbeRoPlanLock_"; }
		public static string B() { return "Failed to set the plan flag."; }
		public static string b() { return "The system resource check failed; the plan cannot run."; }
		public static string C() { return "Failed to set the process priority."; }
		public static string c() { return "Preparing the run environment."; }
		public static string D() { return "Failed to prevent sleep mode."; }
		/// <summary>
		/// Three placeholders: folder, bucket and prefix, in that order.
		/// </summary>
		public static string d() { return "Storage gateway folder: {0}, bucket: {1}, backup prefix: {2}"; }
		public static string E() { return "User: {0}"; }
		public static string e() { return "Bucket: {0}, backup prefix: {1}"; }
		public static string F() { return "Encryption: {0}"; }
		/// <summary>
		/// Three placeholders: status, elapsed time and engine version.
		/// </summary>
		public static string f() { return "Status: {0}, elapsed time: {1}, engine version: {2}"; }
		public static string G() { return "Failed to write the run summary to the log."; }
		public static string g() { return "Unknown connection type: {0}"; }
		public static string H() { return "Failed to calculate the cost estimates."; }
		public static string h() { return "Cost threshold: {0}"; }
		public static string I() { return "The estimated storage cost is close to the cost threshold."; }
		public static string i() { return "The estimated storage cost has reached the cost threshold."; }
		public static string J() { return "{0} ({1})"; }
		public static string j() { return "Preparing the synchronization."; }
		public static string K() { return "Synchronizing the storage before the run."; }
		public static string k() { return "Interrupting the plan, reason: {0}"; }
		public static string L() { return "Retention job stopped."; }
		public static string l() { return "Failed to stop the retention job."; }
		public static string M() { return "The plan flag could not be read."; }
		public static string m() { return "Pausing the plan."; }
		public static string N() { return "Plan paused."; }
		public static string n() { return "Resuming the plan."; }
		public static string O() { return "Plan lock released."; }
		public static string o() { return "The plan is stopped by its schedule."; }
		public static string P() { return "The plan is stopped by the user."; }
		public static string p() { return "Failed to handle the plan flag change."; }
		public static string Q() { return "The plan run failed."; }
		public static string q() { return "Failed to save the failed run status."; }
		public static string R() { return "Failed to release the sleep mode hold."; }
		public static string r() { return "Y"; }
		/// <summary>
		/// Host, attempts and successes fill the brackets in that order.
		/// </summary>
		public static string S() { return "RequestCount: Host[{0}] Attempts[{1}] Success[{2}]"; }
		public static string s() { return "Failed to read the process resources."; }
		public static string T() { return "Elapsed time: {0}, peak memory: {1}, processor time: {2}"; }
		public static string t() { return "Failed to report the resource usage."; }
		public static string U() { return "Failed to read the licence expiry date."; }
		public static string u() { return "The run was stopped by the schedule."; }
		public static string V() { return "The run was stopped by the user."; }
		public static string v() { return "The run stopped with an error: {0}"; }
		public static string W() { return "The snapshot service reported a fatal error."; }
		public static string w() { return "The pre-action failed; the run was stopped."; }
		public static string X() { return "The run was stopped by a fatal error."; }
		public static string x() { return "Sending the continuous backup notification."; }
		public static string Y() { return "Failed to record the deleted file."; }
		public static string y() { return "A finished event from an earlier retention job was ignored."; }
		public static string Z() { return "Synchronization started."; }

		// File backup (PlanBackupEngine)
		public static string aE() { return "Compression: {0}"; }
		/// <summary>
		/// Six placeholders, {0} to {5}. A caller passing fewer arguments makes string.Format
		/// throw.
		/// </summary>
		public static string ae() { return "Scanned files: {0} ({1}), uploaded files: {2} ({3}), deleted files: {4}, failed files: {5}"; }
		public static string aF() { return "Upload requests: {0}, transferred: {1} bytes ({2})"; }
		/// <summary>
		/// Forwards to HistoryPathFormat, so both change together.
		/// </summary>
		public static string be() { return HistoryPathFormat(); }
		public static string af() { return "Finishing the run."; }
		/// <summary>
		/// Entries that call another entry share its text. Change the shared entry to change every
		/// caller, or replace the call with a literal to change only this one.
		/// </summary>
		public static string aG() { return NotificationInitializing(); }
		public static string ag() { return NotificationError(); }
		public static string aH() { return EventLogNotificationStart(); }
		public static string ah() { return ProductLabel(); }
		public static string aI() { return VersionLabel(); }
		public static string ai() { return PlanNameLabel(); }
		public static string aJ() { return BackupPathLabel(); }
		public static string aj() { return BucketLabel(); }
		public static string aK() { return ElapsedTimeLabel(); }
		public static string ak() { return UserNameLabel(); }
		public static string aL() { return EmailLabel(); }
		public static string al() { return WindowsNotificationFilesScanned(); }
		public static string aM() { return WindowsNotificationFilesToProcess(); }
		public static string am() { return WindowsNotificationFilesProcessed(); }
		public static string aN() { return WindowsNotificationFilesFailed(); }
		public static string an() { return WindowsNotificationSizeScanned(); }
		public static string aO() { return WindowsNotificationSizeToProcess(); }
		public static string ao() { return WindowsNotificationSizeProcessed(); }
		public static string aP() { return WindowsNotificationSizeDiffToProcess(); }
		public static string ap() { return StatusLabel(); }
		public static string aQ() { return "The backup data will be deleted in {0} day(s)."; }
		public static string aq() { return PreActionFormat(); }
		public static string aR() { return PreActionResultFormat(); }
		public static string aS() { return ActionFailed(); }
		public static string ar() { return ActionSucceeded(); }
		public static string @as() { return PostActionFormat(); }
		public static string aT() { return PostActionResultFormat(); }
		public static string at() { return EventLogWriteStart(); }
		public static string aU() { return EventLogWriteFailed(); }
		public static string au() { return EventLogWriteFinished(); }
		public static string aV() { return EventLogNotificationFailed(); }
		public static string av() { return ExchangeNotificationFailed(); }
		public static string aW() { return "%JSON_REPORT%"; }
		public static string aw() { return "The licence is not valid."; }
		public static string aX() { return "The licence expires in {0} day(s)."; }
		/// <summary>
		/// The placeholders appear out of order: {2} shows before {1}. Callers must still pass all
		/// three arguments in index order.
		/// </summary>
		public static string ax() { return "Backed up {0} of {2} files ({1})."; }
		public static string aY() { return "Deleted {0} of {1} files."; }
		public static string ay() { return "JSON report: {0}"; }
		public static string aZ() { return string.Empty; }
		public static string az() { return "END_OF_REPORT"; }
		public static string BA() { return "Failed to run the post-action."; }
		public static string Ba() { return "Transfer stopped."; }
		public static string BB() { return "Failed to stop the transfer."; }
		public static string Bb() { return "The import job failed after some files were uploaded."; }
		public static string BC() { return "The import job failed."; }
		public static string ab() { return BackupStoppedByFailedTransferOperations(); }
		public static string aC() { return BackupStoppedByFailedOperations(); }
		public static string Bc() { return "Import job location: {0}"; }
		public static string BD() { return "Import job progress: {0}"; }
		public static string Bd() { return "Import job warning: {0}"; }
		public static string BE() { return "The import job has finished."; }
		public static string Be() { return "The import job finished with processing errors."; }
		public static string BF() { return "Waiting for the uploads to finish."; }
		public static string Bf() { return "The run was interrupted; the uploads are not awaited."; }
		public static string BG() { return "Upload stage finished."; }
		public static string Bg() { return "Writing the signature file to the import device."; }
		public static string BH() { return "SIGNATURE"; }
		public static string Bh() { return "Updating the import status."; }
		/// <summary>
		/// The 1000 and 500 are literal text, not placeholders. They must change together with the
		/// limits the caller resets to.
		/// </summary>
		public static string BI() { return "The upload queue limits are invalid; they are reset to 1000 and 500."; }
		public static string Bi() { return UploadQueueWaitFormat(); }
		public static string BJ() { return FilesToDeleteFormat(); }
		public static string BK() { return "Upload failed."; }
		public static string Bk() { return "Delete failed."; }
		public static string BL() { return "The upload did not finish."; }
		public static string Bl() { return "The file was not uploaded."; }
		public static string BM() { return "{0}: {1} file(s)"; }
		public static string Bm() { return "Failed to build the error summary."; }
		public static string BN() { return "Failed to create or upload the detailed report."; }
		public static string Bn() { return "Creating the detailed report: {0}"; }

		// Detailed report: XML names (read by Resources.backup_detailed_report)
		public static string BO() { return "  "; }
		/// <summary>
		/// From here on, the entries are element names the report transform reads. Renaming one
		/// here without changing the transform means the transform no longer finds it. The
		/// interleaved log texts (BP, ba, bE, bD) and the values (BQ, BS, Br) are not names.
		/// </summary>
		public static string Bo() { return "BackupReport"; }
		public static string BP() { return "Writing the report header."; }
		public static string Bp() { return "Product"; }
		public static string BQ() { return "TorbeRo Backup"; }
		public static string Bq() { return "PlanName"; }
		public static string BR() { return "SimpleMode"; }
		/// <summary>
		/// Yes and No are values, not element names.
		/// </summary>
		public static string BS() { return "Yes"; }
		public static string Br() { return "No"; }
		public static string Bs() { return "DifferentialUpload"; }
		public static string BT() { return "Encryption"; }
		public static string Bt() { return "FileNameEncryption"; }
		public static string BU() { return "Compression"; }
		public static string Bu() { return "Account"; }
		public static string BV() { return "StartTime"; }
		public static string Bv() { return "Duration"; }
		public static string BW() { return "Error"; }
		public static string Bw() { return "DeletedFiles"; }
		public static string BX() { return "FailedFiles"; }
		public static string Bx() { return "ScannedFiles"; }
		public static string BY() { return "ScannedSize"; }
		public static string By() { return "FilesToBackup"; }
		public static string BZ() { return "SizeToBackup"; }
		public static string Bz() { return "UploadedFiles"; }
		public static string bA() { return "UploadedSize"; }
		public static string ba() { return "Writing the report records."; }
		public static string bB() { return "Date"; }
		public static string bb() { return "Deleted"; }
		public static string bC() { return "Failed"; }
		public static string bc() { return "Message"; }
		/// <summary>
		/// Ends with a colon and a space because the caller appends the detail.
		/// </summary>
		public static string bD() { return "Failed to write the report record: "; }
		public static string bd() { return "Purge"; }
		public static string bE() { return "Transforming the detailed report."; }

		// Restore and copy (RestoreEngineBase, CloudRestoreEngine), file results (ErrorTracker)
		public static string bF() { return "Deleting the plan after its completed run."; }
		public static string bf() { return "Scanned files: {0} ({1}), restored files: {2} ({3}), failed files: {4}"; }
		public static string bG() { return "{0} file(s) failed to restore."; }
		public static string bg() { return "Failed to check the restore status."; }
		public static string bH() { return "{0} file(s) are encrypted on the storage and could not be decrypted."; }
		public static string bh() { return "{0} file(s) are in Glacier and were not retrieved."; }
		public static string bI() { return "Warning for {0}: {1}"; }
		/// <summary>
		/// Same wording as BL and Bl, plus the file in {0}. The entries are separate, so changing
		/// one leaves the others unchanged.
		/// </summary>
		public static string bi() { return "The upload did not finish: {0}"; }
		public static string bJ() { return "The file was not uploaded: {0}"; }

		// BackupTaskBase
		public static string BackupStopped() { return "Backup stopped."; }
		public static string TransferStopError() { return "Failed to stop the transfers."; }
		public static string FailedTrackStartSnapshot() { return "Failed to collect the file results."; }
		public static string BackupStoppedWithError() { return "Backup stopped with an error."; }
		public static string BackupStoppedByFailedTransferOperations() { return "Backup finished with failed transfer operations."; }
		public static string BackupStoppedByFailedOperations() { return "Backup finished with failed operations."; }
		public static string FailedOperationsCount() { return "Failed operations: {0}"; }
		public static string FailedOperationsTypeCount() { return "{0}: {1}"; }
		public static string BackupStoppedByFileSizeLimit() { return "Backup stopped: the size limit was reached."; }

		// Exchange
		public static string HostNameFormat() { return "Host: {0}"; }
		public static string ExchangeDatabasesHeader() { return "Exchange databases:"; }
		public static string StorageGroupsHeader() { return "Storage groups:"; }
		public static string DatabasesCopiedFormat() { return "Databases copied: {0}"; }
		public static string DatabasesFailedFormat() { return "Databases failed: {0}"; }
		public static string TotalsFormat() { return "Uploaded files: {0} ({1}), deleted files: {2}, failed files: {3}"; }
		public static string SummaryLogError() { return G(); }
		/// <summary>
		/// File-name masks. The * is a wildcard, so the text must stay a mask, not a literal name.
		/// </summary>
		public static string LogFileMask() { return "*.log"; }
		public static string CheckpointFileMask() { return "*.chk"; }
		/// <summary>
		/// Joins its two parts with a forward slash, whatever the local separator: ("db",
		/// "data.edb") gives "db/data.edb". RelativePathFormat has the same text but is a separate
		/// entry.
		/// </summary>
		public static string HistoryPathFormat() { return "{0}/{1}"; }
		public static string DataFileVersionNotFound() { return "No version of the data file {0} was found."; }
		public static string DatabaseOperationsFormat() { return "Database {0}: {1} operation(s)"; }
		public static string TempFileDeleteFailed() { return "Failed to delete a temporary file."; }
		public static string FilesToDeleteFormat() { return "Files to delete: {0}"; }
		public static string UploadQueueWaitFormat() { return "Waiting for the queue to drain: {0} item(s)"; }
		public static string DeletionFinished() { return "Deletion finished."; }
		public static string DatabasesFailedError() { return "{0} database(s) failed."; }
		public static string EventLogNotificationStart() { return "Writing the Windows event log notification."; }
		/// <summary>
		/// Labels end with ": " so the caller's value follows after one space. The Windows, SQL
		/// Server and virtual machine event entries below forward here, so their event bodies read
		/// alike.
		/// </summary>
		public static string ProductLabel() { return "Product: "; }
		public static string VersionLabel() { return "Version: "; }
		public static string PlanNameLabel() { return "Plan: "; }
		public static string BackupPathLabel() { return "Backup prefix: "; }
		public static string BucketLabel() { return "Bucket: "; }
		public static string ElapsedTimeLabel() { return "Elapsed time: "; }
		public static string UserNameLabel() { return "User name: "; }
		public static string EmailLabel() { return "E-mail: "; }
		public static string DatabasesCopiedLabel() { return "Databases copied: "; }
		public static string FilesCopiedLabel() { return "Files copied: "; }
		public static string DatabasesFailedLabel() { return "Databases failed: "; }
		public static string FilesDeletedLabel() { return "Files deleted: "; }
		public static string TotalSizeLabel() { return "Total size: "; }
		public static string StatusLabel() { return "Result: "; }
		public static string PreActionFormat() { return "Pre-action command: {0}"; }
		public static string PreActionResultFormat() { return "Pre-action result: {0}"; }
		public static string ActionFailed() { return "Failed"; }
		public static string ActionSucceeded() { return "Success"; }
		public static string PostActionFormat() { return "Post-action command: {0}"; }
		public static string PostActionResultFormat() { return "Post-action result: {0}"; }
		public static string EventLogWriteStart() { return "Writing the event log entry."; }
		public static string EventLogWriteFailed() { return "Failed to write the event log entry."; }
		public static string EventLogWriteFinished() { return "Event log entry written."; }
		public static string EventLogNotificationFailed() { return "Failed to write the event log notification."; }
		public static string ExchangeNotificationFailed() { return "Failed to send the run notifications."; }
		public static string VssCompleteFormat() { return "Snapshot component {0} completed, success: {1}"; }
		public static string VssAlreadyCompleted() { return "The snapshot component is already completed."; }

		// Continuous backup (InstantBackupTask)
		public static string InstantBackupStarting() { return "Starting the continuous backup."; }
		/// <summary>
		/// Same text as R, so a change to R changes this too.
		/// </summary>
		public static string SleepHoldReleaseFailed() { return R(); }
		public static string FileNotFound() { return "File not found: {0}"; }

		// PostgreSQL
		public static string PlanFolderNotFound() { return "The plan's data folder was not found: {0}"; }
		public static string PlanBackupFolderNotFound() { return "The folder to back up was not found: {0}"; }
		public static string IndexFileDeletionError() { return "Failed to delete the index file."; }
		public static string ExecutingRetentionPolicy() { return "Executing the retention policy for {0} file(s)."; }
		public static string ExecutingRetentionPolicyExecuted() { return "Retention policy executed."; }
		public static string RelativePathFormat() { return "{0}/{1}"; }
		public static string SerializingPlanStatus() { return "Saving the plan status."; }
		public static string NotificationInitializing() { return "Sending the e-mail notification."; }
		public static string NotificationError() { return "Failed to send the e-mail notification."; }
		public static string WindowsNotificationInitializing() { return EventLogNotificationStart(); }
		public static string WindowsNotificationProduct() { return ProductLabel(); }
		public static string WindowsNotificationVersion() { return VersionLabel(); }
		public static string WindowsNotificationPlanName() { return PlanNameLabel(); }
		public static string WindowsNotificationBackupPath() { return BackupPathLabel(); }
		public static string WindowsNotificationBucket() { return BucketLabel(); }
		public static string WindowsNotificationBackupTime() { return ElapsedTimeLabel(); }
		public static string WindowsNotificationUserName() { return UserNameLabel(); }
		public static string WindowsNotificationEmail() { return EmailLabel(); }
		public static string WindowsNotificationFilesScanned() { return "Files scanned: "; }
		public static string WindowsNotificationFilesToProcess() { return "Files to back up: "; }
		public static string WindowsNotificationFilesProcessed() { return "Files backed up: "; }
		public static string WindowsNotificationFilesFailed() { return "Files failed: "; }
		public static string WindowsNotificationSizeScanned() { return "Size scanned: "; }
		public static string WindowsNotificationSizeToProcess() { return "Size to back up: "; }
		public static string WindowsNotificationSizeProcessed() { return "Size backed up: "; }
		public static string WindowsNotificationSizeDiffToProcess() { return "Differential size: "; }
		public static string WindowsNotificationResult() { return StatusLabel(); }
		public static string WindowsNotificationPreActionCommand() { return PreActionFormat(); }
		public static string WindowsNotificationPreActionResult() { return PreActionResultFormat(); }
		public static string WindowsNotificationFailed() { return ActionFailed(); }
		public static string WindowsNotificationOK() { return ActionSucceeded(); }
		public static string WindowsNotificationPostActionCommand() { return PostActionFormat(); }
		public static string WindowsNotificationPostActionResult() { return PostActionResultFormat(); }
		public static string WindowsNotificationSending() { return EventLogWriteStart(); }
		public static string WindowsNotificationWriteLogError() { return EventLogWriteFailed(); }
		public static string WindowsNotificationTerminating() { return EventLogWriteFinished(); }
		public static string WindowsNotificationError() { return EventLogNotificationFailed(); }
		public static string StatusSendingError() { return ExchangeNotificationFailed(); }

		// PostgreSQL restore: files only a restore needs, deleted from the destination after it
		public static string RestoreCleanupFile01() { return "backup_label"; }
		public static string RestoreCleanupFile02() { return "backup_label.old"; }
		public static string RestoreCleanupFile03() { return "tablespace_map"; }
		public static string RestoreCleanupFile04() { return "tablespace_map.old"; }
		public static string RestoreCleanupFile05() { return "postmaster.pid"; }
		public static string RestoreCleanupFile06() { return "postmaster.opts"; }
		public static string RestoreCleanupFile07() { return "recovery.conf"; }
		public static string RestoreCleanupFile08() { return "recovery.done"; }
		public static string RestoreCleanupFile09() { return "recovery.signal"; }
		public static string RestoreCleanupFile10() { return "standby.signal"; }
		public static string RestoreCleanupFile11() { return "current_logfiles"; }
		public static string RestoreCleanupFile12() { return "postgresql.auto.conf.tmp"; }
		public static string RestoreCleanupFile13() { return "pg_internal.init"; }
		public static string RestoreCleanupFile14() { return "backup_manifest"; }

		// SQL Server
		public static string PlanInstanceName() { return "Instance: {0}"; }
		public static string PlanSelectDatabase() { return "Database selection: {0}"; }
		public static string PlanDatabases() { return "Databases: {0}"; }
		public static string Comma() { return ", "; }
		public static string PlanAuthentication() { return "Authentication: {0}"; }
		public static string WindowsAuthentication() { return "Windows authentication"; }
		public static string SqlAuthentication() { return "SQL Server authentication"; }
		public static string PlanSqlLogin() { return "Login: {0}"; }
		public static string PlanBackupType() { return "Backup type: {0}"; }
		public static string PlanVerify() { return "Verify the backup: {0}"; }
		/// <summary>
		/// Three placeholders: instance version, SQL Server version and backups uploaded.
		/// </summary>
		public static string SaveSectionMSSQLDescr() { return "Instance version: {0}, SQL Server version: {1}, backups uploaded: {2}"; }
		public static string SaveSectionMSSQLExceptedDatabase() { return "Databases failed with an error: {0}"; }
		/// <summary>
		/// Four placeholders, through TotalsFormat.
		/// </summary>
		public static string SaveSectionMSSQLDatabases() { return TotalsFormat(); }
		public static string ErrorSaveExecution() { return G(); }
		public static string DatabaseNotFound() { return "Database not found: {0}"; }
		/// <summary>
		/// SQL Server does not allow a backup of tempdb, so this name marks the database to leave
		/// out.
		/// </summary>
		public static string SkippedDatabaseName() { return "tempdb"; }
		public static string CanNotFindLastFullBackup() { return "No full backup of {0} was found; a full backup is made."; }
		/// <summary>
		/// SQL Server allows only full backups of master, so this name marks the database limited
		/// to full backups.
		/// </summary>
		public static string FullOnlyDatabaseName() { return "master"; }
		/// <summary>
		/// Three placeholders: the backup, then the two values in brackets.
		/// </summary>
		public static string RestoreNotUploadedBackup() { return "Uploading the backup left by an earlier run: {0} ({1}, {2})"; }
		public static string MissedDatabaseBackup() { return "The backup {0} made at {1} is missing."; }
		public static string RestoreInResetPlan() { return "The backup chain is broken; a full backup is made instead of {0}."; }
		/// <summary>
		/// {0} fills the name part: with "Sales" the file is "Sales_full.bak".
		/// </summary>
		public static string FullBackupForSingleDatabase() { return "{0}_full.bak"; }
		public static string ErrorBackupDatabase() { return "Failed to back up the database {0}."; }
		public static string SaveSectionMSSQLFilesCount() { return FilesToDeleteFormat(); }
		public static string RemoveDatabaseFinish() { return DeletionFinished(); }
		public static string FailedDatabaseCount() { return DatabasesFailedError(); }
		public static string InvalidRecoveryModel() { return "{0} database(s) have a recovery model that does not allow this backup type."; }
		public static string InvalidDatabaseState() { return "{0} database(s) are in a state that does not allow a backup."; }
		public static string TraceSQLEvent() { return EventLogNotificationStart(); }
		public static string EventLogBackupProtocol() { return ProductLabel(); }
		public static string EventLogVersion() { return VersionLabel(); }
		public static string EventLogPlanName() { return PlanNameLabel(); }
		public static string EventLogDestinationFile() { return BackupPathLabel(); }
		public static string EventLogBackupTo() { return BucketLabel(); }
		public static string EventLogElapsedTime() { return ElapsedTimeLabel(); }
		public static string EventLogUserName() { return UserNameLabel(); }
		public static string EventLogEmail() { return EmailLabel(); }
		public static string EventLogUploadFiles() { return "Backups uploaded: "; }
		public static string EventLogUploadSize() { return "Uploaded size: "; }
		public static string EventLogErrors() { return WindowsNotificationFilesFailed(); }
		public static string EventLogDeletedFiles() { return FilesDeletedLabel(); }
		public static string EventLogTotalSize() { return TotalSizeLabel(); }
		public static string EventLogStatus() { return StatusLabel(); }
		public static string EventLogPreCommand() { return PreActionFormat(); }
		public static string EventLogPreCommandState() { return PreActionResultFormat(); }
		public static string EventLogBackupFailed() { return ActionFailed(); }
		public static string EventLogBackupOK() { return ActionSucceeded(); }
		public static string EventLogPostCommand() { return PostActionFormat(); }
		public static string EventLogPostCommandState() { return PostActionResultFormat(); }
		public static string TraceEventLog() { return EventLogWriteStart(); }
		public static string SqlEventLogError() { return EventLogWriteFailed(); }
		public static string TraceEventLogFinish() { return EventLogWriteFinished(); }
		public static string MSSQLEventLogError() { return EventLogNotificationFailed(); }
		public static string ErrorSendWebNotification() { return "Failed to send the web notification."; }

		// Virtual machines
		public static string VMExecutor_ExpiredVM() { return "{0} virtual machine(s) were not backed up because of the licence."; }
		public static string VM_Windows_Event_Sending_Information() { return EventLogNotificationStart(); }
		public static string VM_Windows_Event_Body_ProductVersionHeader() { return ProductLabel(); }
		public static string VM_Windows_Event_Body_EngineVersionHeader() { return VersionLabel(); }
		public static string VM_Windows_Event_Body_PlanHeader() { return PlanNameLabel(); }
		public static string VM_Windows_Event_Body_BackupFolderHeader() { return BackupPathLabel(); }
		public static string VM_Windows_Event_Body_BucketNameHeader() { return BucketLabel(); }
		public static string VM_Windows_Event_Body_ExecutionTimeHeader() { return ElapsedTimeLabel(); }
		public static string VM_Windows_Event_Body_SubscribedUserHeader() { return UserNameLabel(); }
		public static string VM_Windows_Event_Body_SubscribeEmailAddressHeader() { return EmailLabel(); }
		public static string Backup_VM_Body_VMCopied() { return "Virtual machines copied: "; }
		public static string Backup_VM_Body_VMCopiedFiles() { return FilesCopiedLabel(); }
		public static string Backup_VM_Body_VMFailed() { return "Virtual machines failed: "; }
		public static string Backup_VM_Body_VMDeleted() { return FilesDeletedLabel(); }
		public static string VM_Windows_Event_Body_TransferedDataHeader() { return "Data transferred: "; }
		public static string VM_Windows_Event_Body_TaskResultHeader() { return StatusLabel(); }
		public static string VM_Windows_Event_Body_RunActionsPreCommandHeader() { return PreActionFormat(); }
		public static string VM_Windows_Event_Body_RunActionsCommandResultHeader() { return PreActionResultFormat(); }
		public static string VM_Windows_Event_Body_CommandResultFailed() { return ActionFailed(); }
		public static string VM_Windows_Event_Body_CommandResultSuccess() { return ActionSucceeded(); }
		public static string VM_Windows_Event_Body_RunActionsPostCommandHeader() { return PostActionFormat(); }
		public static string VM_Windows_Event_Body_RunActionsPostCommandResultHeader() { return PostActionResultFormat(); }
		public static string VM_Windows_Event_WriteEntry_Information() { return EventLogWriteStart(); }
		public static string VM_Windows_Event_WriteEntry_Fail() { return EventLogWriteFailed(); }
		public static string VM_Windows_Event_WriteEntry_Success() { return EventLogWriteFinished(); }
		public static string Send_Windows_Event_Notification_Exceptions() { return EventLogNotificationFailed(); }
		/// <summary>
		/// Shares the e-mail notification failure text with ag and NotificationError.
		/// </summary>
		public static string SmtpVmWare_GetSmtpData() { return NotificationError(); }
	}
}
