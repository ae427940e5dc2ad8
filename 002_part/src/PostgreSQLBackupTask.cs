/*
 * Backs up a PostgreSQL data directory to cloud storage, then uploads an index of the stored file
 * versions and applies retention. Execute sets upload options and builds an executor. It walks the
 * data directory, following reparse-point directories, and uploads each file under its relative
 * path. Upload-complete callbacks feed AddFileVersion, which builds the index in _data. The index
 * is serialized and uploaded only when at least one file was uploaded and every session entry is
 * Ok. OnFinished then builds email or plain notifications and an event log entry from the run's
 * status counters, and Dispose detaches the handlers placed on the shared ErrorHolder instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.PlanHistory;
using TorbeRo.Backup.Engine.PostgreSQL;
using TorbeRo.Backup.Engine.Status;
using TorbeRo.Backup.Engine.Utils;
using TorbeRo.Backup.Engine.WebService;

/// <summary>
/// The index in _data only fills through the upload-complete handler that Execute registers, so
/// AddFileVersion gets no data unless Execute has created the executor.
/// </summary>
internal class PostgreSQLBackupTask : BackupTaskBase
{
	/// <summary>
	/// Stays null until Execute builds it, which happens only when no interrupt is set at that
	/// point; CalculateFailedFiles checks for null for that reason.
	/// </summary>
	private BackupExecutor _basePlan;

	/// <summary>
	/// The Started status is saved as soon as the task is built, before Execute runs.
	/// </summary>
	public PostgreSQLBackupTask(BackupPostgreSQLPlan plan)
		: base(plan)
	{
		((PlanRunner)this).GetStatus().Save(ExecutionStatus.Started);
	}

	/// <summary>
	/// Hides the inherited GetStatus: here it returns the plan's PostgreSQL settings, while calls
	/// made through the PlanRunner cast reach the hidden base method, which returns the run status
	/// object with Save, Progress and the counters.
	/// </summary>
	protected new BackupPostgreSQLPlan GetStatus()
	{
		// The cast throws InvalidCastException if Plan2 holds any other plan type.
		return (BackupPostgreSQLPlan)Plan2;
	}

	/// <summary>
	/// Holds one run's index: file entries plus summed compressed and original sizes. It is written
	/// out only when the run counts as archived.
	/// </summary>
	private PostgreSQLBackupData _data = new PostgreSQLBackupData();


	protected override void Execute()
	{
		try
		{
			this.PrepareSync(true);

			// This changes the shared engine settings instance returned by GetInstance, not a
			// copy, and the value is not set back anywhere in this class.
			ApplicationConfig.GetInstance().GetEngineSettings().AdvancedOptions.UseSynchronousTransferForFiles = true;
			_data.Compressed = GetStatus().UseCompression;
			_data.Encrypted = GetStatus().UseEncryption;
			// Taken once at the start; the same UTC time is later stamped on the serialized index
			// file through WithUtcTimes.
			_data.CreateDateUTC = DateTime.UtcNow;

			var fp = CreateBackupOptions();

			// Copy database files
			if (InterruptReason == EngineInterruptedReason.None)
			{
				// Database files are copied with an include filter and differential upload, with
				// every VSS option turned off.
				fp.BackupFilter.FilterType = FilterTypes.Include;
				fp.IsSimple = false;
				fp.UseVSSFullMode = false;
				fp.AlwaysUseVSS = false;
				fp.UseVSSForDifferentialUpload = false;
				fp.UseDifferentialUpload = true;

				// Options go to the connection before the queue and executor are built; the index
				// step later calls this again with changed options.
				Connection.SetBackupOptions(true, fp);

				Session = new BackupFileQueue(Plan.ID, Usage, ((PlanRunner)this).GetStatus());
				Session.SaveStatistics(false);

				Session.AddFileAddedHandler(manager_AddedFile);

				// The upload-complete handler is the only route into AddFileVersion, so every
				// index entry comes from a finished upload.
				_basePlan = base.CreateExecutor(fp, ((PlanRunner)this).GetStatus());
				_basePlan.AddUploadCompleteHandler(_basePlan_UploadFileComplete);
			}

			// A missing data directory raises a plain Exception, not OperationCanceledException,
			// so the empty catch at the end does not swallow it and the run fails.
			if (InterruptReason == EngineInterruptedReason.None && !DirectoryUtils.Exists(GetStatus().DataDirectory))
			{
				Log2.Error(LogMessages.Messages.PlanFolderNotFound(), GetStatus().DataDirectory);
				throw new Exception(string.Format(LogMessages.Messages.PlanBackupFolderNotFound(), GetStatus().DataDirectory));
			}

			// These handlers sit on a singleton, so they outlive this call; Dispose is where they
			// are removed.
			ErrorHolder.GetInstance().AddTracerHandler(this.uploader_Tracer);
			ErrorHolder.GetInstance().AddSendingHandler(this.uploader_Sending);
			ErrorHolder.GetInstance().ProgressChanged += this.uploader_ProgressChanged;
			// A set is used so a path reached both as the data directory and as a link target is
			// requested once.
			HashSet<string> filesToUpload = new HashSet<string>();

			//add data directory reparse point if it is symlink
			//for example /var/lib/pgsql/data in CentOS
			filesToUpload.Add(ErrorHolder.GetCanonicalPath(GetStatus().DataDirectory));

			// Link targets come back raw from GetSymbolicLinks, so each is made canonical before
			// being added.
			foreach (var filepath in this.GetSymbolicLinks(GetStatus().DataDirectory))
			{
				// filepath is not canonical yet
				filesToUpload.Add(ErrorHolder.GetCanonicalPath(filepath));
			}
			ErrorHolder.GetInstance().Requests();
			// The request lists the canonical paths with an empty component list and
			// CopyMode.None.
			ErrorHolder.GetInstance().AddUploadRequest(filesToUpload, new List<IVssComponent>(0), CopyMode.None, Canceller);

			if (InterruptReason != EngineInterruptedReason.None)
			{
				throw new OperationCanceledException();
			}

			// The walk starts with an empty parent, so files directly in the resolved data
			// directory go to the root of the copy target.
			this.UploadSymbolicLinks(string.Empty, ErrorHolder.GetInstance().DeReference(GetStatus().DataDirectory, Canceller));

			if (InterruptReason != EngineInterruptedReason.None)
			{
				throw new OperationCanceledException();
			}

			if (GetStatus().SavePlanInCloud)
			{
				this.AddFilesToReport(_basePlan);
			}
			Session.ActualizeFilesLastVersion();

			if (InterruptReason == EngineInterruptedReason.None)
			{
				Session.UploadPurgedData();
			}

			// For example, with 3 files uploaded and one entry not Ok, archived ends false; with 0
			// files uploaded it stays false even if every entry is Ok.
			var archived = false;

			if (InterruptReason == EngineInterruptedReason.None && ((PlanRunner)this).GetStatus().UploadedFileCount > 0)
			{
				archived = true;
				foreach (BackupEntry entityStatus in Session.GetEntries())
				{
					if (entityStatus.GetState() != EngineEventKind.Ok)
					{
						archived = false;
						break;
					}
				}
			}

			if (InterruptReason != EngineInterruptedReason.None)
			{
				throw new OperationCanceledException();
			}

			string localCopyOfIndex = null;

			if (archived)
			{
				// The index goes to a temp file first because UploadFile takes a local path.
				localCopyOfIndex = PathHelper.GetTempFileName();
				ObjectSerializer<PostgreSQLBackupData>.ToFile(localCopyOfIndex, _data, null, false);
				new ArchiveWriter(localCopyOfIndex).WithUtcTimes(_data.CreateDateUTC);

				// Uploading index file, whole: PostgreSQLBackupManager reads it as stored
				fp.UseEncryption = false;
				// Encryption and differential upload are both turned off and reapplied to the
				// connection, so the index is stored as one plain file; fp is not switched back
				// afterwards.
				fp.UseDifferentialUpload = false;
				Connection.SetBackupOptions(true, fp);

				// The index file path is given both as source and as local name, and its target
				// sits under the index prefix.
				_basePlan.UploadFile(
					localCopyOfIndex, localCopyOfIndex, CloudLocationProvider.GetCopyTarget(true, CloudLocationProvider.GetIndexPrefix()), false);

				Session.UploadPurgedData();

				try
				{
					// A failed delete of the temp index is only logged and does not fail the run.
					FileHelper.DeleteFile(localCopyOfIndex);
				}
				catch (Exception exception)
				{
					Log2.Error(LogMessages.Messages.IndexFileDeletionError(), exception);
				}
			}

			if (InterruptReason == EngineInterruptedReason.None)
			{
				if (archived)
				{
					// Usage records this run's index only when it was archived and no interrupt
					// came in meanwhile.
					Usage.AddBackupData(_data);
				}
			}

			if (InterruptReason == EngineInterruptedReason.None)
			{
				((PlanRunner)this).GetStatus().Save(ExecutionStatus.RetentionStarted);
				//it's important to reset progress bar for get right metrics in dashboard
				((PlanRunner)this).GetStatus().Progress = 85;
				// Progress is held at 85 while retention runs, and the scanner is reset so
				// retention counts start from zero.
				Scanner.Reset();

				BackupFileInfoManager backupFileInfoManager = new BackupFileInfoManager(GetStatus(), Usage, Scanner, this.GetMutex());
				// The manager runs under Canceller and the task's mutex, and GetAges then yields
				// the files it marks for deletion.
				backupFileInfoManager.ExecuteCancelable(Canceller);

				List<FileToDelete> backupFilesInfo = new List<FileToDelete>();
				backupFilesInfo.AddRange(backupFileInfoManager.GetAges());

				//this is just for correct progress bar
				((PlanRunner)this).GetStatus().FilesToDeleteCount = backupFilesInfo.Count;
				((PlanRunner)this).GetStatus().Progress = 85;

				Log2.Debug(LogMessages.Messages.ExecutingRetentionPolicy(), backupFilesInfo.Count);

				var remover = this.CreateTransfer(Usage, true);

				try
				{
					// RetriveFilesForDelete starts the transfer and WaitForTransfer blocks until
					// it ends, so retention finishes inside Execute.
					remover.RetriveFilesForDelete(backupFilesInfo);
					this.WaitForTransfer();
				}
				finally
				{
					// Disposal is in finally, so the remover is released even when waiting throws,
					// including on cancellation.
					if (remover != null)
					{
						((IDisposable)remover).Dispose();
					}
				}

				Log2.Debug(LogMessages.Messages.ExecutingRetentionPolicyExecuted());
			}
		}
		catch (OperationCanceledException)
		{
		}
	}

	/// <summary>
	/// Only directories that carry the ReparsePoint attribute are followed: each yields its link
	/// target, then the links found directly inside that target. Ordinary subdirectories are not
	/// searched. For example, a linked pg_wal yields its target, then any linked directory directly
	/// under that target.
	/// </summary>
	private IEnumerable<string> GetSymbolicLinks(string path)
	{
		foreach (var directory in DirectoryUtils.GetDirectories(path))
		{
			if (new FileInfoFactory(directory).GetAttributes().HasFlag(FileAttributes.ReparsePoint))
			{
				var target = FileDateReader.GetLinkTarget(directory);
				yield return target;

				foreach (var symbolicLink in this.GetSymbolicLinks(target))
				{
					yield return symbolicLink;
				}
			}
		}
	}

	/// <summary>
	/// Uploads every file under path, recursing into all subdirectories. Linked directories are
	/// replaced by their dereferenced target but keep the link's own name in the relative path, so
	/// the stored layout mirrors the data directory. The interrupt check runs at each directory
	/// level, so cancellation ends the walk at the next directory.
	/// </summary>
	private void UploadSymbolicLinks(string parent, string path)
	{
		if (InterruptReason != EngineInterruptedReason.None)
		{
			throw new OperationCanceledException();
		}

		foreach (var directory in DirectoryUtils.GetDirectories(path))
		{
			var directoryName = PathHelper.GetFileName(directory);
			string newPath;
			if (new FileInfoFactory(directory).GetAttributes().HasFlag(FileAttributes.ReparsePoint))
			{
				newPath = FileDateReader.GetLinkTarget(directory);
				newPath = ErrorHolder.GetInstance().DeReference(newPath, Canceller);
			}
			else
			{
				newPath = directory;
			}
			// The relative path for the child is built from the parent and the directory name
			// through the RelativePathFormat message.
			this.UploadSymbolicLinks(string.Format(LogMessages.Messages.RelativePathFormat(), parent, directoryName), newPath);
		}

		foreach (var file in DirectoryUtils.GetFiles(path))
		{
			// Each file is sent with an empty local name and a target built from its relative
			// parent and file name.
			_basePlan.UploadFile(string.Empty, file, CloudLocationProvider.GetCopyTarget(true, parent, PathHelper.GetFileName(file)), false);
		}
	}

	/// <summary>
	/// Called once for each finished upload that has a version. Files under the configuration or
	/// report folders are left out, and every other version adds one entry and its sizes to the
	/// index.
	/// </summary>
	public void AddFileVersion(FileVersion v)
	{
		// Ignore configuration files
		if (v.HistoryPath.StartsWith(HistoryPathHelper.ConfigurationFolderName))
		{
			return;
		}

		if (v.HistoryPath.StartsWith(HistoryPathHelper.ReportFolderName))
		{
			return;
		}

		// Add backup files to index
		PostgreSQLFile fileInfo = new PostgreSQLFile();
		fileInfo.DatabaseID = v.DBId;
		fileInfo.DateModifiedUTC = v.ModifyDateUTC;
		fileInfo.HistoryPath = v.HistoryPath;
		_data.Files.Add(fileInfo);
		// CompressedSize is always added, but OriginalSize only when the version has one, so the
		// original total leaves out versions without a size.
		_data.CompressedSize += v.CompressedSize;

		if (v.OriginalSize.HasValue)
		{
			_data.OriginalSize += v.OriginalSize.Value;
		}
	}

	/// <summary>
	/// Adds the status's failed total to the executor's failed file and catalog counts; for example
	/// 2 + 1 + 0 gives 3, and without an executor only the status count is returned.
	/// </summary>
	private int CalculateFailedFiles()
	{
		int failed = ((PlanRunner)this).GetStatus().TotalFailedFileCount;

		if (_basePlan != null)
		{
			failed += _basePlan.GetFailedUploadFilesCount();
			failed += _basePlan.GetFailedUploadCatalogsCount();
		}
		return failed;
	}

	protected override void OnFinished()
	{
		// An empty string stands for no error in both notification paths.
		string error = ((PlanRunner)this).GetStatus().Error == null ? string.Empty : ((PlanRunner)this).GetStatus().Error.Message;

		if (Session != null)
		{
			Session.GetEntries().Clear();
		}

		FatalException = null;

		Log2.Debug(LogMessages.Messages.SerializingPlanStatus());

		try
		{
			try
			{
				// These early returns still pass through the outer finally, so the last
				// notification time is set even when nothing is sent.
				if (Plan == null || ((PlanRunner)this).GetStatus() == null) return;
				int actualFileVersion = -1;

				if (Connection == null) return;

				// -1 marks a connection without advanced differential support; it is passed on as
				// is, and the event log text omits it.
				long actualDiffSize = -1;
				if (Connection.IsSupportAdvancedDifferential)
				{
					actualDiffSize = ((PlanRunner)this).GetStatus().TotalUploadedFileSize;
				}

				int failedFiles = this.CalculateFailedFiles();

				BackupNotificationFiles notification = new BackupNotificationFiles();
				this.FillNotification(notification, error, true);

				notification.FilesCopied = ((PlanRunner)this).GetStatus().TotalUploadedFileCount;
				notification.FilesFailed = failedFiles;
				notification.FilesScanned = ((PlanRunner)this).GetStatus().TotalScannedFileCount;
				notification.FilesToBackup = ((PlanRunner)this).GetStatus().TotalFileCount;
				notification.DataCopied = ((PlanRunner)this).GetStatus().TotalUploadedFileSize;
				notification.DataToBackup = ((PlanRunner)this).GetStatus().TotalDataSize;
				notification.DataScanned = ((PlanRunner)this).GetStatus().TotalScannedFileSize;
				notification.DiffDataToBackup = actualDiffSize;

				if (this.ShouldNotify())
				{
					try
					{
						Log2.Debug(LogMessages.Messages.NotificationInitializing());

						//START send notification by email
						if (BackupCapabilities.IsPremium() && EngineSettings.Instance.NotificationSettings.UseSMTPServer)
						{
							// These locals are fixed at false or empty and passed to AddArguments
							// unchanged.
							bool isUpdate = false;
							string userName = string.Empty;
							string email = string.Empty;
							string totalCostWithStorageVendor = string.Empty;
							string storageCost = string.Empty;
							string storageVendorName = string.Empty;

							NotificationSender historyData = this.BuildNotification(error, true);

							historyData.SetDelayPurgeFiles(notification.DelayPurgeFiles);
							historyData.SetDaysLeftToPurge(notification.DaysLeftToPurge);

							historyData.AddArguments(((PlanRunner)this).GetStatus().TotalUploadedFileCount, failedFiles, ((PlanRunner)this).GetStatus().TotalScannedFileCount,
									((PlanRunner)this).GetStatus().TotalFileCount, ((PlanRunner)this).GetStatus().TotalUploadedFileSize, ((PlanRunner)this).GetStatus().TotalDataSize,
									((PlanRunner)this).GetStatus().TotalScannedFileSize, actualFileVersion, 0, actualDiffSize, isUpdate, false, userName, email,
									totalCostWithStorageVendor, storageCost, storageVendorName, null);
						}
						else
						{
							// Failures in either path are caught just below and only logged, so a
							// notification error does not stop the event log step.
							Notifications.BackupFilesNotification(notification);
						}
					}
					catch (Exception ex)
					{
						Log2.Error(LogMessages.Messages.NotificationError(), ex);
					}
				}

				try
				{
					if (Plan.WindowsEventLogNotification != null && Plan.WindowsEventLogNotification.SendNotification)
					{
						Log2.Debug(LogMessages.Messages.WindowsNotificationInitializing());

						// && binds tighter than ||, so an entry is written either when
						// OnlyOnFailure is off or when it is on and the backup failed.
						if (Plan.WindowsEventLogNotification.OnlyOnFailure && GetBackupStatus() == BackupStatuses.Failed ||
							!Plan.WindowsEventLogNotification.OnlyOnFailure)
						{
							StringBuilder sb = new StringBuilder();
							sb.Append(LogMessages.Messages.WindowsNotificationProduct());
							sb.Append(EngineSettings.ProductName);
							sb.Append(System.Environment.NewLine);

							sb.Append(LogMessages.Messages.WindowsNotificationVersion());
							sb.Append(EngineSettings.GetEngineVersion());
							sb.Append(System.Environment.NewLine);

							sb.Append(LogMessages.Messages.WindowsNotificationPlanName());
							sb.Append(Plan.Name);
							sb.Append(System.Environment.NewLine);

							sb.Append(LogMessages.Messages.WindowsNotificationBackupPath());
							sb.Append(Plan.GetActualConnection().BackupPath);
							sb.Append(System.Environment.NewLine);

							sb.Append(LogMessages.Messages.WindowsNotificationBucket());
							sb.Append(Plan.GetActualConnection().Bucket);
							sb.Append(System.Environment.NewLine);

							sb.Append(System.Environment.NewLine);
							sb.Append(LogMessages.Messages.WindowsNotificationBackupTime());
							sb.Append(DurationFormatter.Format(((PlanRunner)this).GetStatus().ElapsedTime));
							sb.Append(System.Environment.NewLine);

							if (!string.IsNullOrEmpty(EngineSettings.Instance.NotificationSettings.UserName))
							{
								sb.Append(LogMessages.Messages.WindowsNotificationUserName());
								sb.Append(EngineSettings.Instance.NotificationSettings.UserName);
								sb.Append(System.Environment.NewLine);
							}

							if (!string.IsNullOrEmpty(EngineSettings.Instance.NotificationSettings.Email))
							{
								sb.Append(LogMessages.Messages.WindowsNotificationEmail());
								sb.Append(EngineSettings.Instance.NotificationSettings.Email);
								sb.Append(System.Environment.NewLine);
							}
							sb.Append(System.Environment.NewLine);

							sb.Append(LogMessages.Messages.WindowsNotificationFilesScanned());
							sb.Append(((PlanRunner)this).GetStatus().TotalScannedFileCount);
							sb.Append(System.Environment.NewLine);

							sb.Append(LogMessages.Messages.WindowsNotificationFilesToProcess());
							sb.Append(((PlanRunner)this).GetStatus().TotalFileCount);
							sb.Append(System.Environment.NewLine);

							sb.Append(LogMessages.Messages.WindowsNotificationFilesProcessed());
							sb.Append(((PlanRunner)this).GetStatus().TotalUploadedFileCount);
							sb.Append(System.Environment.NewLine);

							sb.Append(LogMessages.Messages.WindowsNotificationFilesFailed());
							sb.Append(failedFiles);
							sb.Append(System.Environment.NewLine);
							sb.Append(System.Environment.NewLine);

							sb.Append(LogMessages.Messages.WindowsNotificationSizeScanned());
							sb.Append(((PlanRunner)this).GetStatus().TotalScannedFileSize);
							sb.Append(System.Environment.NewLine);

							sb.Append(LogMessages.Messages.WindowsNotificationSizeToProcess());
							sb.Append(((PlanRunner)this).GetStatus().TotalDataSize);
							sb.Append(System.Environment.NewLine);

							sb.Append(LogMessages.Messages.WindowsNotificationSizeProcessed());
							sb.Append(((PlanRunner)this).GetStatus().TotalUploadedFileSize);
							sb.Append(System.Environment.NewLine);

							// Only a positive size is listed, so the -1 for unsupported
							// connections never appears.
							if (actualDiffSize > 0)
							{
								sb.Append(LogMessages.Messages.WindowsNotificationSizeDiffToProcess());
								sb.Append(actualDiffSize);
								sb.Append(System.Environment.NewLine);
							}
							sb.Append(System.Environment.NewLine);

							sb.Append(LogMessages.Messages.WindowsNotificationResult());
							sb.Append(GetBackupStatus());
							sb.Append(System.Environment.NewLine);
							sb.Append(System.Environment.NewLine);

							if (Plan.Actions != null)
							{
								bool appendNewLine = false;

								// A pre or post action is reported only if it exists, is enabled
								// and actually ran.
								if (Plan.Actions.Pre != null && Plan.Actions.Pre.Enabled && Plan.Actions.Pre.Executed)
								{
									sb.AppendFormat(LogMessages.Messages.WindowsNotificationPreActionCommand(), Plan.Actions.Pre.CommandLine);
									sb.Append(Environment.NewLine);

									sb.AppendFormat(LogMessages.Messages.WindowsNotificationPreActionResult(),
										Plan.Actions.Pre.Failed ? LogMessages.Messages.WindowsNotificationFailed() : LogMessages.Messages.WindowsNotificationOK());
									sb.Append(Environment.NewLine);
									appendNewLine = true;
								}

								if (Plan.Actions.Post != null && Plan.Actions.Post.Enabled && Plan.Actions.Post.Executed)
								{
									sb.AppendFormat(LogMessages.Messages.WindowsNotificationPostActionCommand(), Plan.Actions.Post.CommandLine);
									sb.Append(Environment.NewLine);

									sb.AppendFormat(LogMessages.Messages.WindowsNotificationPostActionResult(),
										Plan.Actions.Post.Failed ? LogMessages.Messages.WindowsNotificationFailed() : LogMessages.Messages.WindowsNotificationOK());
									sb.Append(Environment.NewLine);
									appendNewLine = true;
								}

								if (appendNewLine)
								{
									sb.Append(Environment.NewLine);
								}
							}

							Log2.Debug(LogMessages.Messages.WindowsNotificationSending());
							try
							{
								EventLog.WriteEntry(EngineSettings.ProductName, sb.ToString(), this.GetEventLogType(GetBackupStatus()));
							}
							catch (Exception exc)
							{
								// These three exception types are logged at debug level; any other
								// is rethrown and logged by the catch below as a notification
								// error.
								if (exc is ArgumentException || exc is InvalidOperationException || exc is System.ComponentModel.Win32Exception)
									Log2.Debug(LogMessages.Messages.WindowsNotificationWriteLogError(), exc);
								else
									throw;
							}

							Log2.Debug(LogMessages.Messages.WindowsNotificationTerminating());
						}
					}
				}
				catch (Exception exc)
				{
					Log2.Error(LogMessages.Messages.WindowsNotificationError(), exc);
				}
			}
			catch (Exception ex)
			{
				Log2.Error(LogMessages.Messages.StatusSendingError(), ex);
			}
		}
		finally
		{
			// Runs on every exit from the try, including the early returns and logged errors.
			this.SetLastNotificationTime(DateTime.Now);
		}
	}

	/// <summary>
	/// Sets the status description to the path of each file added to the queue.
	/// </summary>
	void manager_AddedFile(object sender, AddFileEventArgs e)
	{
		this.SendDescriptionNotification(((ExchangeOperation)e.GetFile()).GetPath());
	}

	/// <summary>
	/// The item's Version can be null; only uploads that carry one are added to the index.
	/// </summary>
	void _basePlan_UploadFileComplete(object sender, ItemEventArgs<UploadResult> e)
	{
		this.SendDescriptionNotification(e.GetItem().GetSource());
		if (e.GetItem().Version != null)
		{
			AddFileVersion(e.GetItem().Version);
		}
	}

	/// <summary>
	/// Shows what the run is doing in the plan status.
	/// </summary>
	private void SendDescriptionNotification(string description)
	{
		((PlanRunner)this).GetStatus().Description = description;
		((PlanRunner)this).GetStatus().Save(ExecutionStatus.Running);
	}

	/// <summary>
	/// Saved as Preparing, like progress changes, while sending events below save Running.
	/// </summary>
	private void uploader_Tracer(object sender, StatusEventArgs e)
	{
		((PlanRunner)this).GetStatus().Description = e.GetDescription();
		((PlanRunner)this).GetStatus().Save(ExecutionStatus.Preparing);
	}

	void uploader_Sending(object arg1, StatusEventArgs arg2)
	{
		((PlanRunner)this).GetStatus().Description = arg2.GetDescription();
		((PlanRunner)this).GetStatus().Save(ExecutionStatus.Running);
	}

	void uploader_ProgressChanged(object sender, ProgressEventArgs e)
	{
		((PlanRunner)this).GetStatus().Description = e.GetDescription();
		((PlanRunner)this).GetStatus().Save(ExecutionStatus.Preparing);
	}

	/// <summary>
	/// Takes this run's handlers off the shared snapshot service, so a later run's snapshot does
	/// not save this run's status.
	/// </summary>
	public override void Dispose()
	{
		// The base is disposed first, then this task's handlers are taken off the singleton.
		base.Dispose();
		ErrorHolder.GetInstance().RemoveOperationStartedHandler(this.uploader_Tracer);
		ErrorHolder.GetInstance().RemoveOperationFinishedHandler(this.uploader_Sending);
		ErrorHolder.GetInstance().ProgressChanged -= this.uploader_ProgressChanged;
	}
}
