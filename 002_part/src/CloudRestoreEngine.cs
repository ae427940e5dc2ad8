/*
 * Restores a plan's data from a cloud source connection by giving the base engine a RestoreWorker
 * and a cloud-specific error tracker. For S3 and Glacier sources, a timer polls whether archived
 * objects are still waiting for retrieval and writes a next-check note into the status. Execute
 * prepares the settings before the base run starts. ComputeExecutionStatus reads the nested
 * tracker's counts and reports decryption and Glacier failures as warnings before the base outcome
 * is used.
 */
using System;
using System.Threading;
using TorbeRo.Backup;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Properties;
using TorbeRo.Backup.Engine.Status;
using TorbeRo.Backup.Engine.Status.Error;
using TorbeRo.S3Client.Exceptions;
using InvalidKeyException = TorbeRo.Base.Encryption.InvalidKeyException;

internal class CloudRestoreEngine : PlanBackupEngine
{
	private readonly BaseGarneVioPlan _plan;
	private readonly BaseConnection _connectionToUse;
	private Timer _statusCheckTimer;
	/// <summary>
	/// MaxValue means no retrieval check is scheduled. CheckRestoreStatus replaces it with the date
	/// the session reports and resets it once that date has passed.
	/// </summary>
	private DateTime _statusCheckDate = DateTime.MaxValue;

	public CloudRestoreEngine(BaseGarneVioPlan cloudPlan) : base(cloudPlan)
	{
		_plan = cloudPlan;
		_connectionToUse = EngineSettings.Instance.GetAccountByID(_plan.SourceConnectionID);
		if (_connectionToUse is S3Connection || _connectionToUse is GlacierConnection)
		{
			// The first callback comes after 10 seconds, then one every 10 seconds. Other
			// connection types get no timer, so this field stays null.
			_statusCheckTimer = new Timer(CheckRestoreStatus, null, 10000, 10000);
		}
	}

	private void CheckRestoreStatus(object state)
	{
		try
		{
			// Once the reported check time has passed, the note is cleared and the schedule is
			// reset to none.
			if (DateTime.UtcNow > _statusCheckDate)
			{
				GetStatus().Description = string.Empty;
				_statusCheckDate = DateTime.MaxValue;
			}
			// The session is queried while a check is scheduled or while nothing is transferring.
			// The out argument overwrites the stored date on every query.
			if (_statusCheckDate < DateTime.MaxValue || GetStatus().Speed == 0)
			{
				if (Session.IsRetrievalPending(out _statusCheckDate))
				{
					GetStatus().Description = string.Format(Resources.strNextRestoreStatusCheck);
					GetStatus().Save();
				}
			}
		}
		catch (Exception ex)
		{
			Log2.Error((object)LogMessages.Messages.bg(), ex);
			// Any failure stops polling for good: the timer is disposed and nulled, and the note
			// is cleared.
			if (_statusCheckTimer != null)
			{
				_statusCheckTimer.Dispose();
				_statusCheckTimer = null;
			}
			GetStatus().Description = string.Empty;
		}
	}

	protected override void Execute()
	{
		BackupOptionsStore.SetRestoreOptions(true, 0L);
		if (!String.IsNullOrEmpty(_plan.DecryptionPassword))
		{
			ApplicationConfig.GetInstance().GetEngineSettings().AdvancedOptions.DecryptionPassword = _plan.DecryptionPassword;
		}
		// This is checked before base.Execute, so no work starts without a source connection.
		if (_connectionToUse == null)
		{
			throw new Exception(Resources.errorCloud2LocalPlanEngine_SourceConnectionDoesNotExist);
		}
		base.Execute();
	}

	public override void Dispose()
	{
		if (_statusCheckTimer != null)
		{
			_statusCheckTimer.Dispose();
		}
		base.Dispose();
	}

	protected override ExecutorBase CreateFileExecutor()
	{
		return new RestoreWorker(EngineSettings.Instance.GetAccountByID(_plan.SourceConnectionID), _plan,
								   Scanner, Canceller, GetMutex(), GetStatus());
	}

	protected override ExecutionStatus ComputeExecutionStatus(bool showAlert, out BaseError error)
	{
		// The tracker made by CreateErrorTracker is always a CloudErrorCounter, so this cast holds.
		var decryptionerrors = (CloudErrorCounter)EnsureResults();
		//There are EncryptedFiles
		if (decryptionerrors.ErrorCountsByType > 0)
		{
			if (showAlert)
			{
				Log2.Warning(LogMessages.Messages.bH(), decryptionerrors.ErrorCountsByType);
			}
			error = new GeneralError(Resources.strWarningSomeFilesAreEncryptedOnStorage);
			return ExecutionStatus.Warning;
		}
		//There were GlacierFiles
		if (decryptionerrors.ErrorCount > 0)
		{
			if (showAlert)
			{
				Log2.Warning(LogMessages.Messages.bh(), decryptionerrors.ErrorCount);
			}
			error = new GeneralError(Resources.strWarningSomeFilesAreInGlacier);
			return ExecutionStatus.Warning;
		}
		return base.ComputeExecutionStatus(showAlert, out error);
	}

	protected override ErrorTracker CreateErrorTracker()
	{
		return new CloudErrorCounter();
	}

	private class CloudErrorCounter : ErrorTracker
	{
		private int _encryptionFailedFiles;
		private int _glacierFailedFiles;

		/// <summary>
		/// These hide the base members with new, so they are seen only through a CloudErrorCounter
		/// reference, such as the cast in ComputeExecutionStatus.
		/// </summary>
		public new int ErrorCountsByType
		{
			get { return _encryptionFailedFiles; }
			private set { _encryptionFailedFiles = value; }
		}

		public new int ErrorCount
		{
			get { return _glacierFailedFiles; }
			private set { _glacierFailedFiles = value; }
		}

		/// <summary>
		/// Decryption key errors and Glacier object-state or retrieval-rate errors are counted here
		/// and never reach the base tracker, so they add nothing to its counts. Every other entry
		/// goes through base.HandleError.
		/// </summary>
		public override void HandleError(BackupEntry file, TorbeRo.Backup.Engine.EngineInterruptedReason reason)
		{
			//search restore errors for special errors which requires additional handling
			if (file.Kind == EngineEventKind.Error && file.Error != null)
			{
				//There were some problems with decryption 
				if (file.Error is InvalidKeyException)
				{
					ErrorCountsByType = ErrorCountsByType + 1;
					return;
				}
				// is it a Glacier object? or are we requesting too many retrieval operations?
				if (file.Error is InvalidObjectStateException || file.Error is RetrievalRateLimitExceededException)
				{
					ErrorCount = ErrorCount + 1;
					return;
				}
				base.HandleError(file, reason);
			}
			else
				base.HandleError(file, reason);
		}
	}
}
