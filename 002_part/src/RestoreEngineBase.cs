/*
 * Shared base for plan-driven restore engines. It owns the plan status, a cancel token and a
 * RestoreSession that is created lazily. Interrupt cancels both the token and the session. Dispose
 * releases the session and may act on the plan after a completed run. ComputeExecutionStatus turns
 * the session's failures and missing files into the run's outcome before deferring to the base.
 */
using System;
using System.Linq;
using TorbeRo.Backup;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Properties;
using TorbeRo.Backup.Engine.Status;
using TorbeRo.Backup.Engine.Status.Error;
using InvalidKeyException = TorbeRo.Base.Encryption.InvalidKeyException;

internal abstract class RestoreEngineBase : PlanRunner
{
	#region Protected fields

	protected readonly BaseRestorePlan restorePlan;

	protected readonly CancelToken canceller = new CancelTokenImpl();

	protected RestoreSession session;

	#endregion

	protected RestoreEngineBase(BaseRestorePlan plan) : base(plan)
	{
		restorePlan = plan;
		// The status is created and saved as Started in the constructor, so it exists before
		// Initialize runs or any session is made.
		SetStatus(new PlanStatus(plan.ID));
		base.GetStatus().SetEngineMode();
		base.GetStatus().Save(ExecutionStatus.Started);
	}

	#region Overridden protected method

	protected override void Initialize()
	{
		base.Initialize();

		if (restorePlan.UseEncryption && restorePlan.SyncBeforeRun)
		{
			PasswordSynchronizer.SetPassword(restorePlan.EncryptionPassword);
		}
	}

	internal override void Interrupt(TorbeRo.Backup.Engine.EngineInterruptedReason reason)
	{
		lock (SyncRoot)
		{
			// Guarded by SyncRoot, so repeated or concurrent calls interrupt only once.
			if (Interrupted)
			{
				return;
			}
			base.Interrupt(reason);
			canceller.Cancel();

			// The session may still be null if GetSession was never called.
			if (session != null)
			{
				session.Cancel();
			}
		}
	}

	public override void Dispose()
	{
		if (session != null)
		{
			session.Dispose();
		}
		base.Dispose();

		// Checked after base.Dispose, and acted on only when the plan is set to delete after its
		// run and the final mode is Completed.
		if (restorePlan.DeletePlan == DeletePlan.DeletedAfterRun
			&& base.GetStatus().Mode == ExecutionStatus.Completed)
		{
			Log2.Warning((object)LogMessages.Messages.bF());
			LicenseLimits.b(restorePlan);
		}
	}

	protected override void LogVersionInfo()
	{
		try
		{
			base.LogVersionInfo();
			Log2.Info(LogMessages.Messages.bf(),
				new object[]
				{
					base.GetStatus().TotalScannedFileCount, SizeFormatter.Format(base.GetStatus().TotalScannedFileSize),
					base.GetStatus().TotalUploadedFileCount, SizeFormatter.Format(base.GetStatus().TotalUploadedFileSize),
					base.GetStatus().TotalFailedFileCount
				});
		}
		catch (Exception err)
		{
			Log2.Error((object)LogMessages.Messages.G(), err);
		}
	}

	#endregion

	#region Protected method

	protected RestoreSession GetSession()
	{
		// Created once, on the first call. The encryption password is set on the session and also
		// copied into the global engine settings.
		if (session == null)
		{
			session = new RestoreSession(Plan.ID);
			session.SetStatus(base.GetStatus());
			session.SetPassword(restorePlan.EncryptionPassword);
			ApplicationConfig.GetInstance().GetEngineSettings().AdvancedOptions.DecryptionPassword = restorePlan.EncryptionPassword;
		}

		return session;
	}

	#endregion

	#region Overridden method

	protected override ExecutionStatus ComputeExecutionStatus(bool showAlert, out BaseError error)
	{
		if (session != null)
		{
			var errors = session.GetFailedEntries();

			// Any session error or nonzero GetWriteFailureCount() makes the run an Error; e.g. 2 errors and a count
			// of 3 gives a message count of 5.
			if (errors.Length > 0 || session.GetWriteFailureCount() > 0)
			{
				// A single failed entry with an InvalidKeyException is enough to report an invalid
				// password instead of a general restore error.
				var isInvalidPassword =
					errors.Any(e => e != null && e.Error is InvalidKeyException);

				var message = string.Format(Resources.strRestoreError, errors.Length + session.GetWriteFailureCount());

				if (isInvalidPassword)
				{
					error = new RestoreErrorInvalidPassword(message);
				}
				else
				{
					error = new RestoreError(message);
				}

				if (showAlert)
				{
					Log2.Error(LogMessages.Messages.bG(), errors.Length);
				}

				return ExecutionStatus.Error;
			}
		}

		// Missing files give only a Warning, and only when no failures were found above.
		if (session != null && session.IsAnythingMissing())
		{
			error = new GeneralError(Resources.strErrorFileDoesNotExistOnStorage);
			return ExecutionStatus.Warning;
		}

		return base.ComputeExecutionStatus(showAlert, out error);
	}

	#endregion
}
