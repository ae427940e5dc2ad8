/*
 * Runs backup plans by passing entries through a BackupExecutor and a BackupFileQueue, limiting
 * the total data size of a run and turning session, executor and per-file outcomes into one
 * execution status. Subclasses assign Session and Executor. CreateExecutor routes each completed
 * entry to CheckItemSize, which may skip the entry and then passes it on to the queue. Interrupt
 * cancels queued transfers under SyncRoot. ComputeExecutionStatus checks its failure sources in a
 * fixed order, and the first one that matches decides the result.
 */
using System;
using System.Threading;
using TorbeRo.Backup;
using TorbeRo.Backup.Engine.Status;
using TorbeRo.Backup.Engine.Status.Error;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.BackupService;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Properties;
using TorbeRo.Base;
using TorbeRo.Base.Schedule;
using TorbeRo.Base.Exceptions;
using TorbeRo.Base.StreamImpl;

abstract class BackupTaskBase : PlanRunner
{
	protected BackupFileQueue Session;

	/// <summary>
	/// Set by CheckItemSize and never cleared here; once set, ComputeExecutionStatus reports Error
	/// through BuildExpectedError.
	/// </summary>
	protected bool SizeLimitReached;
	protected readonly BaseBackupPlan Plan2;
	protected BackupExecutor Executor;
	/// <summary>
	/// Created lazily and only once by EnsureResults, so read it only after that call.
	/// </summary>
	private ErrorTracker fileTracker;

	protected BackupTaskBase(BaseBackupPlan plan)
	: base(plan)
	{
		this.Plan2 = plan;

		// The status must be set before the next line reads it back and casts it.
		base.SetStatus(new PlanStatus(plan.ID));

		((XmlStatus)base.GetStatus()).SetEngineMode();
	}

	virtual protected void CheckItemSize(BackupEntry entry)
	{
		// Checked arithmetic throws on overflow instead of wrapping; e.g. RemainingBytes 100,
		// DataSize 80, entry size 30 gives 110, so the entry is skipped, while a total equal to
		// the limit passes.
		if (RemainingBytes < checked(((CopyStatus)base.GetStatus()).DataSize + entry.GetSourceSize()))
		{
			SizeLimitReached = true;

			entry.FinishOperation(EngineEventKind.ErrorSkip);

			ErrorReporter.Publish(new ErrorEvent(entry, Resources.strMessageFileSizeLimitExceeded));
		}

		// Runs for skipped and accepted entries alike, so the queue hears about every entry.
		Session.InvokeProcessCompleted(entry);
	}

	protected BackupOptions CreateBackupOptions()
	{
		var result = new BackupOptions
		{
			EncryptionKeySize = Plan2.EncryptionKeySize,
			EncryptionAlgorithm = Plan2.EncryptionAlgorithm,
			EncryptionPassword = Plan2.EncryptionPassword,
			UseCompression = Plan2.UseCompression,
			UseEncryption = Plan2.UseEncryption,
			UseRRS = Plan2.UseRRS,

			UseServerSideEncryption = Plan2.UseServerSideEncryption,
			SSEKMSKeyID = Plan2.SSEKMSKeyID,

			// The full-backup schedule and the -full switch, for the engines that ask for
			// differential versions.
			ForceFullSchedule = Plan2.ForceFullSchedule,
			RuntimeForceFullBackup = Plan2.RuntimeForceFullBackup
		};

		// Only plans implementing IFullSchedule supply the diff-size conditions; for other plans
		// those options keep their defaults.
		var incrementalPlan = Plan2 as IFullSchedule;
		if (incrementalPlan != null)
		{
			result.ForceFullApplyDiffSizeCondition = incrementalPlan.ForceFullApplyDiffSizeCondition;
			result.ForceFullDiffSizeCondition = incrementalPlan.ForceFullDiffSizeCondition;
		}

		return result;
	}

	protected BackupExecutor CreateExecutor(IBackupFileSettings settings, PlanStatus planStatus = null)
	{
		var executor = new BackupExecutor(settings, Scanner, (ICancelable)Canceller, (Mutex) null, planStatus);

		// Every entry the executor completes passes through CheckItemSize.
		executor.AddProcessCompletedHandler(new EventHandler<ItemEventArgs<BackupEntry>>(OnProcessCompleted));

		return executor;
	}

	internal override void Interrupt(EngineInterruptedReason reason)
	{
		lock (SyncRoot)
		{
			// A repeated interrupt returns here, so transfers are cancelled and the stop is logged
			// once.
			if (Interrupted)
			{
				return;
			}

			base.Interrupt(reason);

			if (Session != null)
			{
				try
				{
					Session.CancelTransfers();

					Log2.WriteLine(LogMessages.Messages.BackupStopped());
				}
				catch (Exception ex)
				{
					Log2.WriteUserError(LogMessages.Messages.TransferStopError(), ex);
				}
			}
			
		}
	}

	public override void Dispose()
	{
		// The executor is released first, then the queue, then the base runner.
		if (Executor != null)
		{
			Executor.Dispose();
		}

		if (Session != null)
		{
			Session.Dispose();
		}

		base.Dispose();
	}

	protected virtual ErrorTracker CreateErrorTracker()
	{
		return new ErrorTracker();
	}

	protected ErrorTracker EnsureResults()
	{
		if (fileTracker == null)
		{
			fileTracker = CreateErrorTracker();

			try
			{
				if (Session != null)
				{
					// Each file still in the queue on the first call is recorded as an error with
					// the current InterruptReason; later calls return the cached tracker
					// unchanged.
					foreach (var fileEntry in Session.GetExistedFiles())
					{
						fileTracker.HandleError(fileEntry, InterruptReason);
					}
				}
			}
			catch (Exception ex)
			{
				Log2.WriteUserError(LogMessages.Messages.FailedTrackStartSnapshot(), ex);
			}
		}

		return fileTracker;
	}

	protected override ExecutionStatus ComputeExecutionStatus(bool log, out BaseError error)
	{
		// Order of checks: session exception, size limit, transfer errors, failed operations,
		// tracker errors, missing files, access denied, then the base result.
		if (Session != null && Session.GetException() != null)
		{
			if (log == true)
			{
				Log2.WriteUserError(LogMessages.Messages.BackupStoppedWithError(), Session.GetException());
			}

			// Missing-container and invalid-bucket failures become NoBucketError; any other
			// exception is wrapped in GeneralError.
			if (Session.GetException() is ContainerDoesNotExistException || Session.GetException() is InvalidBucketNameException)
			{
				error = new NoBucketError(Session.GetException().Message);
			}
			else
			{
				error = new GeneralError(String.Format(ErrorText.BackupTransferStoppedWithError(), Session.GetException().Message));
			}

			return ExecutionStatus.Error;
		}

		if (SizeLimitReached)
		{
			error = BuildExpectedError(log);

			return ExecutionStatus.Error;
		}

		if (this.Executor != null && Executor.GetTransferErrorsCount() > 0)
		{
			if (log == true)
			{
				Log2.WriteLine(LogMessages.Messages.BackupStoppedByFailedTransferOperations());
			}

			error = new GeneralError(ErrorText.TransferOperationsFailed());

			return ExecutionStatus.ErrorWarning;
		}

		if (this.Executor != null && this.Executor.GetFailedOperationsCount() > 0)
		{
			if (log == true)
			{
				Log2.WriteLine(LogMessages.Messages.BackupStoppedByFailedOperations());
			}

			error = new GeneralError(ErrorText.FailedOperationsDetected());

			return ExecutionStatus.ErrorWarning;
		}

		// Guarantees fileTracker is non-null for the checks below.
		this.EnsureResults();

		if (fileTracker.ErrorCount > 0)
		{
			if (log == true)
			{
				Log2.WriteUserError(LogMessages.Messages.FailedOperationsCount(), fileTracker.ErrorCount);

				foreach (var typeCount in fileTracker.ErrorCountsByType)
				{
					Log2.WriteUserError(LogMessages.Messages.FailedOperationsTypeCount(), typeCount.Key.ToString(), typeCount.Value);
				}
			}

			// Status is Error but no error object is returned; the counts only reach the log.
			error = null;

			return ExecutionStatus.Error;
		}
		else if (fileTracker.FileMissing)
		{
			if (log == true)
			{
				Log2.WriteLine(LogMessages.Messages.BackupStoppedByFailedTransferOperations());
			}

			error = new GeneralError(ErrorText.TransferOperationsFailed());

			return ExecutionStatus.ErrorWarning;
		}
		else if (fileTracker.AccessDenied)
		{
			if (log == true)
			{
				Log2.WriteLine(LogMessages.Messages.BackupStoppedByFailedOperations());
			}

			error = new GeneralError(ErrorText.FailedOperationsDetected());

			return ExecutionStatus.ErrorWarning;
		}


		return base.ComputeExecutionStatus(log, out error);
	}

	protected BaseError BuildExpectedError(bool log)
	{
		if (log == true)
		{
			Log2.WriteLine(LogMessages.Messages.BackupStoppedByFileSizeLimit());
		}

		// When LimitReached is set, the message quotes LimitBytes through SizeFormatter; otherwise
		// a generic size-limit text is used.
		if (LimitReached)
		{
			var msg = String.Format(Resources.strMessageProductFileSizeLimitExceeded, SizeFormatter.Format(LimitBytes));
			return new ExpectedError(msg);
		}
		else
		{
			return new ExpectedError(ErrorText.FileSizeLimitExceeded());
		}
	}

	protected override void OnAfterStart()
	{
	}

	private void OnProcessCompleted(object sender, ItemEventArgs<BackupEntry> e)
	{
		this.CheckItemSize(e.GetItem());
	}
}
