/*
 * Runs an Exchange backup in three passes. First it takes one VSS snapshot covering every volume
 * that holds a plan database, database log folder or storage-group log path, then uploads each
 * database's data file and its log and checkpoint files from that snapshot. Next, in a restarted
 * session with encryption off, it uploads a serialized metadata file for each successful database
 * and records the run in history. Finally it queues outdated files for deletion. The captured
 * pendingOperations variable routes executor item events into the operation list of whichever
 * database or storage-group batch is being uploaded. OnFinished then reports the counters by
 * notification and to the Windows event log.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Threading;
using TorbeRo.Backup.BackupService;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.BackupBrowser;
using TorbeRo.Backup.Engine.BackupBrowser.Exchange;
using TorbeRo.Backup.Engine.BackupEngine.Exchange;
using TorbeRo.Backup.Engine.LocalCache;
using TorbeRo.Backup.Engine.PlanHistory;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Plan.Exchange;
using TorbeRo.Backup.Engine.Providers;
using TorbeRo.Backup.Engine.Status;
using TorbeRo.Backup.Engine.Status.Error;
using TorbeRo.Backup.Engine.Utils;
using TorbeRo.Backup.Engine.WebService;
using System.ComponentModel;

/// <summary>
/// Backs up the plan's Exchange databases from one snapshot, then uploads per-database metadata,
/// records history and purges outdated copies. Database counters are filled at the end of the
/// uploads, before the retention pass.
/// </summary>
class ExchangeBackupEngine : BackupTaskBase {
	private readonly BackupExchangePlan exchangePlan;
	/// <summary>
	/// Incremented once for each database whose upload step begins; unlike the copied and failed
	/// counters it is set during the upload loop itself.
	/// </summary>
	private int databasesScanned;
	private int databasesCopied;
	private int databasesFailed;
	/// <summary>
	/// One entry per database that completed the upload loop, in plan order; OnSessionCompleted,
	/// the metadata pass, the counters and OnFinished all read it.
	/// </summary>
	private readonly List<ExchangeBackupData> backupData = new List<ExchangeBackupData>();
	/// <summary>
	/// Serialized metadata files written by BackupMetadata; they are deleted only after the
	/// metadata session has been committed and history updated.
	/// </summary>
	private readonly List<string> temporaryFiles = new List<string>();
	public ExchangeBackupEngine( BackupExchangePlan plan ) : base( plan ) {
		exchangePlan = plan;
		// The status is saved as PROCESSING as soon as the engine is constructed, before Execute
		// runs.
		GetStatus().Save( ExecutionStatus.PROCESSING );
	}

	protected override void LogConnectionDetails() {
		base.LogConnectionDetails();
		Log2.Info( LogMessages.Messages.HostNameFormat(), HostInfo.GetHostName() );
		Log2.Info( LogMessages.Messages.ExchangeDatabasesHeader() );
		foreach (var database in exchangePlan.Databases) {
			Log2.Write( database.Name );
		}
		// The storage-group header is written only when the plan has at least one group.
		if (exchangePlan.StorageGroups.Count > 0) {
			Log2.Info( LogMessages.Messages.StorageGroupsHeader() );
			foreach (var storageGroup in exchangePlan.StorageGroups) {
				Log2.Write( storageGroup.Name );
			}
		}
	}

	protected override void LogVersionInfo() {
		// Failures while writing the summary are logged and swallowed, so the summary can never
		// end the run.
		try {
			base.LogVersionInfo();
			Log2.Info( LogMessages.Messages.DatabasesCopiedFormat(), databasesCopied );
			// The failed-database line appears only when at least one database failed.
			if (databasesFailed > 0) {
				Log2.Info( LogMessages.Messages.DatabasesFailedFormat(), databasesFailed );
			}
			Log2.Info( LogMessages.Messages.TotalsFormat(), GetStatus().TotalUploadedFileCount, SizeFormatter.Format( GetStatus().TotalUploadedFileSize ), GetStatus().TotalDeletedFileCount, GetStatus().TotalFailedFileCount );
		} catch (Exception ex) {
			Log2.Error( LogMessages.Messages.SummaryLogError(), ex );
		}
	}

	/// <summary>
	/// Files matching the log mask and the checkpoint mask are collected, and each is uploaded as
	/// soon as it is found. The returned records carry the modified time read before the upload and
	/// the history path built under historyFolder. Because the upload happens here, callers must
	/// point pendingOperations at the right list before calling.
	/// </summary>
	private List<ExchangeFile> CollectLogFiles( string folderPath, string historyFolder ) {
		var result = new List<ExchangeFile>();
		var filePaths = new List<string>();
		filePaths.AddRange( DirectoryUtils.GetFiles( folderPath, LogMessages.Messages.LogFileMask() ) );
		filePaths.AddRange( DirectoryUtils.GetFiles( folderPath, LogMessages.Messages.CheckpointFileMask() ) );
		ExchangeFile exchangeFile;
		foreach (var filePath in filePaths) {
			exchangeFile = new ExchangeFile();
			exchangeFile.DateModifiedUTC = FileDateReader.GetModifiedDateUtc( filePath );
			exchangeFile.HistoryPath = string.Format( LogMessages.Messages.HistoryPathFormat(), historyFolder, PathHelper.GetFileName( filePath ) );
			Executor.UploadFile( filePath, exchangeFile.HistoryPath, false );
			result.Add( exchangeFile );
		}
		return result;
	}

	protected override void Execute() {
		// Options for Exchange data: every file passes the filter, empty folders are skipped, VSS
		// runs in full mode and a forced full backup follows the plan's runtime flag. Differential
		// upload is enabled, but not through VSS.
		PrepareSync( true );
		var options = CreateBackupOptions();
		options.BackupEmptyFolders = false;
		options.BackupFilter.FilterType = FilterTypes.ALL;
		options.IsSimple = false;
		options.UseVSSFullMode = true;
		options.RuntimeForceFullBackup = exchangePlan.RuntimeForceFullBackup;
		options.AlwaysUseVSS = false;
		options.UseVSSForDifferentialUpload = false;
		options.UseDifferentialUpload = true;
		Connection.SetBackupOptions( true, options );
		// The completed handler completes each database's VSS components when this first session
		// finishes; it is removed before the metadata session starts.
		Session = new BackupSession( exchangePlan.ID, Usage, GetStatus() );
		((BackupSession)Session).AddCompletedHandler( OnSessionCompleted );
		// Captured by the item handler below. While it is null, no operations are collected;
		// during the loop it points at the current database's or batch's list.
		List<ExchangeOperation> pendingOperations = null;
		if (InterruptReason == EngineInterruptedReason.None) {
			Executor = new BackupExecutor( options, Scanner, Canceller, null, GetStatus() );
			// These handlers copy VSS progress messages into the status; Dispose detaches them.
			ErrorHolder.GetInstance().AddOperationStartedHandler( OnVssOperationStarted );
			ErrorHolder.GetInstance().AddOperationFinishedHandler( OnVssOperationFinished );
			ErrorHolder.GetInstance().ProgressChanged += OnVssProgressChanged;
			// Every uploaded item goes through CheckItemSize, but only ExchangeOperation items are
			// collected, and only while a target list is set.
			Executor.AddItemHandler( delegate( object sender, ItemEventArgs<BackupEntry> e ) {
				if (e.GetItem() is ExchangeOperation && pendingOperations != null) {
					pendingOperations.Add( e.GetItem() as ExchangeOperation );
				}
				CheckItemSize( e.GetItem() );
			} );
			// The set removes duplicate volumes: a database whose data file and logs sit on the
			// same volume contributes that volume once.
			var volumes = new HashSet<string>();
			var dataByDatabase = new Dictionary<Database, ExchangeBackupData>();
			var components = new List<IVssComponent>();
			foreach (var database in exchangePlan.Databases) {
				var newData = new ExchangeBackupData( database.Name, database.StorageGroupName );
				newData.HostName = HostInfo.GetHostName();
				newData.Compressed = exchangePlan.UseCompression;
				newData.Encrypted = exchangePlan.UseEncryption;
				dataByDatabase[database] = newData;
				volumes.Add( ErrorHolder.GetVolumeName( database.DataFilePath ) );
				if (!string.IsNullOrEmpty( database.LogFolderPath )) {
					volumes.Add( ErrorHolder.GetVolumeName( database.LogFolderPath ) );
				}
				if (!string.IsNullOrEmpty( database.StorageGroupName )) {
					volumes.Add( ErrorHolder.GetVolumeName( exchangePlan.GetStorageGroupByName( database.StorageGroupName ).LogPath ) );
				}
				// Each database gets a writer component. A database in a storage group also gets
				// its own storage-group component instance, and all components go into the one
				// list passed to the snapshot.
				IVssComponent component = new VssWriterComponent( database.StorageGroupName, database.Name );
				newData.VSSComponents.Add( component );
				if (!string.IsNullOrEmpty( database.StorageGroupName )) {
					component = new VssStorageGroupComponent( database.StorageGroupName );
					newData.VSSComponents.Add( component );
				}
				components.AddRange( newData.VSSComponents );
			}
			// Log paths of every plan storage group are added, including groups that no listed
			// database names.
			foreach (var storageGroup in exchangePlan.StorageGroups) {
				volumes.Add( ErrorHolder.GetVolumeName( storageGroup.LogPath ) );
			}
			// A single snapshot is created for all volumes before any upload; GetSnapshotPath
			// later maps live paths into it.
			ErrorHolder.GetInstance().CreateSnapshot( volumes, components, CopyMode.Full, Canceller );
			var storageGroupBatches = new Dictionary<string, OperationBatch>();
			foreach (var database in exchangePlan.Databases) {
				// An interrupt stops the loop before the next database, so databases after that
				// point get no backupData entry.
				if (InterruptReason != EngineInterruptedReason.None) {
					break;
				}
				// checked makes an overflow throw instead of wrapping.
				databasesScanned = checked( databasesScanned + 1 );
				var data = dataByDatabase[database];
				// This normalized time is used as the database's backup time and later as the
				// metadata file's modified date.
				data.CreateDateUTC = SizeFormatter.NormalizeDate( DateTime.UtcNow );
				// Upload events for the data file, and for a standalone database's logs, land in
				// this database's own list.
				pendingOperations = data.Operations;
				var fileName = PathHelper.GetFileName( database.DataFilePath );
				var snapshotPath = ErrorHolder.GetInstance().GetSnapshotPath( database.DataFilePath, Canceller );
				var historyPath = BackupPathBuilder.GetDataFilePath( true, HostInfo.GetHostName(), database.StorageGroupName, database.Name, fileName );
				Executor.UploadDataFile( snapshotPath, historyPath, data.CreateDateUTC, false );
				DateTime modifiedDate;
				// Exactly one operation means the data file was sent in this run, so its date is
				// used. With zero or several operations, the last history version is used instead,
				// and a missing version throws and aborts Execute.
				if (pendingOperations.Count == 1) {
					modifiedDate = pendingOperations[0].GetModifiedDateUtc();
				} else {
					var historyFile = Usage.FindFile( historyPath );
					if (historyFile != null && historyFile.LastVersion != null) {
						modifiedDate = historyFile.LastVersion.ModifyDateUTC;
					} else {
						throw new Exception( string.Format( LogMessages.Messages.DataFileVersionNotFound(), fileName ) );
					}
				}
				data.AddDataFile( new ExchangeFile() {
						DateModifiedUTC = modifiedDate, HistoryPath = historyPath 
					} );
				// The error flag is set only after the upload attempt, so a missing file still
				// goes through UploadDataFile.
				if (!FileHelper.Exists( snapshotPath )) {
					data.PathNotFoundError = true;
				}
				// A database without a storage group has its logs uploaded from its own log folder
				// and recorded directly in its file list.
				if (string.IsNullOrEmpty( database.StorageGroupName )) {
					if (!string.IsNullOrEmpty( database.LogFolderPath )) {
						var logSnapshotPath = ErrorHolder.GetInstance().GetSnapshotPath( database.LogFolderPath, Canceller );
						if (!DirectoryUtils.Exists( logSnapshotPath )) {
							data.PathNotFoundError = true;
						}
						var logHistoryFolder = BackupPathBuilder.GetLogFolderPath( true, HostInfo.GetHostName(), database.Name, false, null );
						var logFiles = CollectLogFiles( logSnapshotPath, logHistoryFolder );
						data.Files.AddRange( logFiles );
					}
				} else {
					// Group logs are uploaded only once, by the first database of the group.
					// pendingOperations is redirected to the batch so those events are kept apart.
					// For example, with DB-A and DB-B in group SG1, the logs are sent while DB-A
					// is processed, and DB-B then copies the same operations, files and error
					// flag.
					if (!storageGroupBatches.ContainsKey( database.StorageGroupName )) {
						var batch = new OperationBatch();
						pendingOperations = batch.GetOperations();
						var groupSnapshotPath = ErrorHolder.GetInstance().GetSnapshotPath( exchangePlan.GetStorageGroupByName( database.StorageGroupName ).LogPath, Canceller );
						var groupHistoryFolder = BackupPathBuilder.GetLogFolderPath( true, HostInfo.GetHostName(), database.StorageGroupName, false );
						if (!DirectoryUtils.Exists( groupSnapshotPath )) {
							batch.SetHasErrors( true );
						}
						batch.SetFiles( CollectLogFiles( groupSnapshotPath, groupHistoryFolder ) );
						storageGroupBatches[database.StorageGroupName] = batch;
					}
					data.Operations.AddRange( storageGroupBatches[database.StorageGroupName].GetOperations() );
					data.Files.AddRange( storageGroupBatches[database.StorageGroupName].GetFiles() );
					if (storageGroupBatches[database.StorageGroupName].GetHasErrors()) {
						data.PathNotFoundError = true;
					}
				}
				Log2.Info( LogMessages.Messages.DatabaseOperationsFormat(), database.Name, data.Operations.Count );
				backupData.Add( data );
			}
		}
		// The file report is added only for an uninterrupted run whose plan is saved in the cloud.
		if (InterruptReason == EngineInterruptedReason.None && exchangePlan.SavePlanInCloud) {
			AddFilesToReport( Executor );
		}
		GetStatus().Description = string.Empty;
		GetStatus().Save( ExecutionStatus.COMPLETED );
		// Cleared so that items reported after this point are not appended to any database's list.
		pendingOperations = null;
		Session.Complete();
		// An interrupted run is completed but not committed.
		if (InterruptReason == EngineInterruptedReason.None) {
			Session.Commit();
		}
		((BackupSession)Session).RemoveCompletedHandler( OnSessionCompleted );
		if (InterruptReason == EngineInterruptedReason.None) {
			// Encryption is switched off for the metadata session only; the other options are
			// reused unchanged.
			options.UseEncryption = false;
			Connection.SetBackupOptions( true, options );
			var metadataAdded = false;
			Session.Restart();
			// Using |= instead of || means BackupMetadata runs for every database, not just until
			// the first one returns true.
			foreach (ExchangeBackupData data in backupData) {
				metadataAdded |= BackupMetadata( data );
			}
			// The metadata session is completed and committed only when at least one metadata file
			// was queued.
			if (metadataAdded) {
				Session.Complete();
				Session.Commit();
			}
			// Only successful databases get the metadata record appended to their files and are
			// written to history.
			foreach (ExchangeBackupData data in backupData) {
				if (data.Success) {
					var metadataFile = new ExchangeFile();
					metadataFile.DateModifiedUTC = data.CreateDateUTC;
					metadataFile.HistoryPath = BackupPathBuilder.GetMetadataPath( true, HostInfo.GetHostName(), data.StorageGroupName, data.DatabaseName );
					data.Files.Add( metadataFile );
					Usage.UpdateBackupData( data, true );
					Usage.AddBackupData( data );
				}
			}
			// A temporary file that cannot be deleted is logged and the loop continues.
			foreach (var tempFile in temporaryFiles) {
				try {
					FileHelper.Delete( tempFile );
				} catch (Exception ex) {
					Log2.Error( LogMessages.Messages.TempFileDeleteFailed(), ex );
				}
			}
		}
		// Counted here, so the final status and the post action see failed databases.
		foreach (ExchangeBackupData data in backupData) {
			if (!data.Success) {
				databasesFailed = checked( databasesFailed + 1 );
			} else {
				databasesCopied = checked( databasesCopied + 1 );
			}
		}
		// The retention pass runs only for an uninterrupted run. The scanner is refreshed first so
		// that DeleteFilesTask sees the files uploaded above.
		if (InterruptReason == EngineInterruptedReason.None) {
			GetStatus().Save( ExecutionStatus.PURGING );
			GetStatus().Progress = 85;
			((ConnectionSession)Scanner).Refresh();
			var filesToDelete = new List<FileToDelete>();
			var deleteTask = new DeleteFilesTask( HostInfo.GetHostName(), exchangePlan.Databases, (IExchangeSettings)exchangePlan, Usage, Scanner, GetMutex() );
			deleteTask.SetCanceller( Canceller );
			filesToDelete.AddRange( deleteTask.GetFilesToDelete() );
			GetStatus().FilesToDeleteCount = filesToDelete.Count;
			GetStatus().Progress = 85;
			Log2.Info( LogMessages.Messages.FilesToDeleteFormat(), filesToDelete.Count );
			var retentionJob = CreateTransfer( Usage, true );
			try {
				GetStatus().FilesToDeleteCount = filesToDelete.Count;
				foreach (FileToDelete fileToDelete in filesToDelete) {
					ThrowIfInterrupted();
					// Back-pressure: once the queue reaches the maximum, enqueuing pauses and
					// resumes only when the queue falls below the continue threshold. For example,
					// with settings of 1000 and 500, the loop stops at 1000 queued items and polls
					// once per second until fewer than 500 remain, checking for interruption on
					// each poll.
					if (retentionJob.GetQueueLength() >= EngineSettings.Instance.UploadQueueMaximumItemsIn) {
						while (retentionJob.GetQueueLength() >= EngineSettings.Instance.UploadQueueItemsOnContinue)
						{
							if (Log2.IsDebugEnabled()) {
								Log2.Debug( LogMessages.Messages.UploadQueueWaitFormat(), retentionJob.GetQueueLength() );
							}
							Thread.Sleep( 1000 );
							ThrowIfInterrupted();
						}
					}
					retentionJob.Enqueue( fileToDelete );
				}
				// WaitForTransfer blocks until the queued deletions finish; the finally block
				// disposes the job even if an interrupt throws.
				WaitForTransfer();
			}
			finally {
				if (retentionJob != null) {
					retentionJob.Dispose();
				}
			}
			Log2.Info( LogMessages.Messages.DeletionFinished() );
		}
	}

	/// <summary>
	/// Holds the lock on data so that a database's metadata is uploaded at most once. It returns
	/// false for failed databases or ones already done, and true when a metadata file was queued.
	/// The serialized temp file takes CreateDateUTC as its modified date and is uploaded to the
	/// database's metadata path; the temp path is kept for later deletion.
	/// </summary>
	private bool BackupMetadata( ExchangeBackupData data ) {
		lock (data) {
			if (data.MetadataIsBackedUp || !data.Success) {
				return false;
			}
			Usage.UpdateBackupData( data, true );
			var tempFile = PathHelper.GetTempFileName();
			ObjectSerializer<ExchangeBackupData>.Serialize( tempFile, data, null, false );
			new ArchiveWriter( tempFile ).SetModifiedDateUtc( data.CreateDateUTC );
			Executor.UploadFile( tempFile, tempFile, BackupPathBuilder.GetMetadataPath( true, HostInfo.GetHostName(), data.StorageGroupName, data.DatabaseName ), false );
			temporaryFiles.Add( tempFile );
			data.MetadataIsBackedUp = true;
			return true;
		}
	}

	/// <summary>
	/// Order matters: failed databases give COMPLETED_WITH_ERRORS with no error object, even when a
	/// snapshot error is also present. Only without failures does a last snapshot error turn the
	/// run into CANCELLED; otherwise the base rules decide.
	/// </summary>
	protected override ExecutionStatus ComputeExecutionStatus( bool log, out BaseError error ) {
		error = null;
		if (databasesFailed > 0) {
			if (log) {
				Log2.Error( LogMessages.Messages.DatabasesFailedError(), databasesFailed );
			}
			return ExecutionStatus.COMPLETED_WITH_ERRORS;
		}
		if (ErrorHolder.GetInstance().LastError != null) {
			error = new GeneralError( ErrorHolder.GetInstance().LastError.Message );
			return ExecutionStatus.CANCELLED;
		}
		return base.ComputeExecutionStatus( log, out error );
	}

	public override void Dispose() {
		base.Dispose();
		// Releases the snapshot state held by ErrorHolder after the base cleanup, and this run's
		// handlers on it, so a later run's snapshot does not save this run's status.
		ErrorHolder.GetInstance().Release();
		ErrorHolder.GetInstance().RemoveOperationStartedHandler( OnVssOperationStarted );
		ErrorHolder.GetInstance().RemoveOperationFinishedHandler( OnVssOperationFinished );
		ErrorHolder.GetInstance().ProgressChanged -= OnVssProgressChanged;
	}

	internal override void Interrupt( EngineInterruptedReason reason ) {
		// Under SyncRoot, a second interrupt is ignored, so base.Interrupt runs at most once per
		// engine.
		lock (SyncRoot) {
			if (Interrupted) {
				return;
			}
			base.Interrupt( reason );
		}
	}

	protected override void OnFinished() {
		try {
			// An empty string stands for "no error" in both the notification and the SMTP report.
			var errorMessage = GetStatus().Error == null ? string.Empty : GetStatus().Error.Message;
			var databaseInfos = new List<ExchangeDatabaseBackupInfo>();
			// The databases are listed only when a session was created.
			if (Session != null) {
				foreach (ExchangeBackupData data in backupData) {
					databaseInfos.Add( data.GetNotificationExchangeBackupInfo() );
				}
			}
			var notification = new BackupNotificationExchangeServer();
			FillNotification( notification, errorMessage, true );
			notification.Databases = databaseInfos.ToArray();
			notification.DatabasesCopied = databasesCopied;
			notification.DatabasesFailed = databasesFailed;
			notification.DatabasesScanned = databasesScanned;
			notification.ExchangeVersion = exchangePlan.ExchangeVersion;
			notification.InstanceName = HostInfo.GetHostName();
			{
				NotificationSender sender;
				if (ShouldNotify()) {
					// The SMTP report is used only when the capability exists and the settings ask
					// for it; otherwise the notification service gets the prepared object.
					if (BackupCapabilities.CanUseSmtp() && EngineSettings.Instance.NotificationSettings.UseSMTPServer) {
						sender = BuildNotification( errorMessage, true );
						sender.SendExchangeReport( HostInfo.GetHostName(), exchangePlan.ExchangeVersion, databasesScanned, databasesCopied, databasesFailed, (IEnumerable<ExchangeDatabaseBackupInfo>) databaseInfos );
					} else {
						NotificationService.BackupExchangeNotification( notification );
					}
				}
				{
					// Event-log failures are caught here, so they never stop the rest of
					// OnFinished.
					try {
						if (Plan.WindowsEventLogNotification != null && Plan.WindowsEventLogNotification.SendNotification) {
							Log2.Info( LogMessages.Messages.EventLogNotificationStart() );
							// The entry is written when OnlyOnFailure is off, or when it is on and
							// the backup status is ERROR.
							if ((Plan.WindowsEventLogNotification.OnlyOnFailure && GetBackupStatus() == BackupStatuses.ERROR) || !Plan.WindowsEventLogNotification.OnlyOnFailure) {
								var message = new StringBuilder();
								message.Append( LogMessages.Messages.ProductLabel() + EngineSettings.ProductName + Environment.NewLine + LogMessages.Messages.VersionLabel() + Assembly.GetExecutingAssembly().GetName().Version + Environment.NewLine + LogMessages.Messages.PlanNameLabel() + Plan.Name + Environment.NewLine + LogMessages.Messages.BackupPathLabel() + Plan.GetActualConnection().BackupPath + Environment.NewLine + LogMessages.Messages.BucketLabel() + Plan.GetActualConnection().Bucket + Environment.NewLine + Environment.NewLine + LogMessages.Messages.ElapsedTimeLabel() + DurationFormatter.Format( GetStatus().ElapsedTime ) + Environment.NewLine );
								// User name and email lines are included only when they are set.
								if (!string.IsNullOrEmpty( EngineSettings.Instance.NotificationSettings.UserName )) {
									message.Append( LogMessages.Messages.UserNameLabel() + EngineSettings.Instance.NotificationSettings.UserName + Environment.NewLine );
								}
								if (!string.IsNullOrEmpty( EngineSettings.Instance.NotificationSettings.Email )) {
									message.Append( LogMessages.Messages.EmailLabel() + EngineSettings.Instance.NotificationSettings.Email + Environment.NewLine );
								}
								message.Append( Environment.NewLine + LogMessages.Messages.DatabasesCopiedLabel() + databasesCopied + Environment.NewLine + LogMessages.Messages.FilesCopiedLabel() + GetStatus().TotalUploadedFileCount + Environment.NewLine + LogMessages.Messages.DatabasesFailedLabel() + databasesFailed + Environment.NewLine + LogMessages.Messages.FilesDeletedLabel() + GetStatus().TotalDeletedFileCount + Environment.NewLine + Environment.NewLine + LogMessages.Messages.TotalSizeLabel() + GetStatus().TotalUploadedFileSize + Environment.NewLine + LogMessages.Messages.StatusLabel() + GetBackupStatus() + Environment.NewLine + Environment.NewLine );
								if (Plan.Actions != null) {
									var actionsWritten = false;
									// A pre or post action is reported only when it exists, is
									// enabled and actually ran, with its command line and result.
									if (Plan.Actions.Pre != null && Plan.Actions.Pre.Enabled && Plan.Actions.Pre.Executed) {
										message.AppendFormat( LogMessages.Messages.PreActionFormat(), Plan.Actions.Pre.CommandLine );
										message.Append( Environment.NewLine );
										message.AppendFormat( LogMessages.Messages.PreActionResultFormat(), Plan.Actions.Pre.Failed ? LogMessages.Messages.ActionFailed() : LogMessages.Messages.ActionSucceeded() );
										message.Append( Environment.NewLine );
										actionsWritten = true;
									}
									if (Plan.Actions.Post != null && Plan.Actions.Post.Enabled && Plan.Actions.Post.Executed) {
										message.AppendFormat( LogMessages.Messages.PostActionFormat(), Plan.Actions.Post.CommandLine );
										message.Append( Environment.NewLine );
										message.AppendFormat( LogMessages.Messages.PostActionResultFormat(), Plan.Actions.Post.Failed ? LogMessages.Messages.ActionFailed() : LogMessages.Messages.ActionSucceeded() );
										message.Append( Environment.NewLine );
										actionsWritten = true;
									}
									// The extra blank line is added only after at least one action
									// block.
									if (actionsWritten) {
										message.Append( Environment.NewLine );
									}
								}
								Log2.Info( LogMessages.Messages.EventLogWriteStart() );
								try {
									EventLog.WriteEntry( EngineSettings.ProductName, message.ToString(), GetEventLogType( GetBackupStatus() ) );
								} catch (Exception writeError) {
									// Argument, invalid-operation and Win32 errors from the event
									// log are logged at Info and skipped. Any other exception is
									// rethrown to the catch around the whole event-log block.
									if (writeError is ArgumentException || writeError is InvalidOperationException || writeError is Win32Exception) {
										Log2.Info( LogMessages.Messages.EventLogWriteFailed(), writeError );
									} else {
										throw;
									}
								}
								Log2.Info( LogMessages.Messages.EventLogWriteFinished() );
							}
						}
					} catch (Exception eventLogError) {
						Log2.Error( LogMessages.Messages.EventLogNotificationFailed(), eventLogError );
					}
				}
			}
		} catch (Exception ex) {
			Log2.Error( LogMessages.Messages.ExchangeNotificationFailed(), ex );
		}
	}

	private void OnSessionCompleted( object sender, EventArgs e ) {
		// Runs under the lock on backupData and then each database's operation list. It completes
		// the VSS components only for databases that have operations, passing the database's
		// success flag. VSSCompleteCalled ensures that repeat invocations do not complete a
		// database twice.
		lock (backupData) {
			foreach (var data in backupData) {
				lock (data.Operations) {
					if (data.Operations.Count > 0) {
						if (!data.VSSCompleteCalled) {
							Log2.Debug( LogMessages.Messages.VssCompleteFormat(), data.DatabaseName, data.Success );
							foreach (var component in data.VSSComponents) {
								ErrorHolder.GetInstance().CompleteComponent( component, data.Success );
							}
							data.VSSCompleteCalled = true;
						} else {
							Log2.Debug( LogMessages.Messages.VssAlreadyCompleted() );
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// While a VSS operation runs, the status shows its message under UPLOADING_TEMPORARY_FILES;
	/// when it finishes, the status returns to PROCESSING.
	/// </summary>
	private void OnVssOperationStarted( object sender, StatusEventArgs e ) {
		GetStatus().Description = e.GetMessage();
		GetStatus().Save( ExecutionStatus.UPLOADING_TEMPORARY_FILES );
	}

	private void OnVssOperationFinished( object sender, StatusEventArgs e ) {
		GetStatus().Description = e.GetMessage();
		GetStatus().Save( ExecutionStatus.PROCESSING );
	}

	private void OnVssProgressChanged( object sender, ProgressEventArgs e ) {
		GetStatus().Description = e.GetMessage();
		GetStatus().Save( ExecutionStatus.UPLOADING_TEMPORARY_FILES );
	}

	/// <summary>
	/// Log upload results for one storage group, shared by all of its databases. The constructor
	/// creates both lists, so readers get empty lists rather than null until SetFiles replaces the
	/// file list. hasErrors records that the group's log snapshot folder was missing.
	/// </summary>
	private class OperationBatch {
		private List<ExchangeOperation> operations;
		private List<ExchangeFile> files;
		private bool hasErrors;
		public List<ExchangeOperation> GetOperations() {
			return operations;
		}

		private void SetOperations( List<ExchangeOperation> value ) {
			operations = value;
		}

		public List<ExchangeFile> GetFiles() {
			return files;
		}

		public void SetFiles( List<ExchangeFile> value ) {
			files = value;
		}

		public bool GetHasErrors() {
			return hasErrors;
		}

		public void SetHasErrors( bool value ) {
			hasErrors = value;
		}

		public OperationBatch() {
			SetOperations( new List<ExchangeOperation>() );
			SetFiles( new List<ExchangeFile>() );
		}
	}
}
