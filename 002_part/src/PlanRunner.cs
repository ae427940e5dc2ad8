/*
 * Runs one execution of a backup plan. A subclass supplies Execute, and Run2 wraps it in a fixed
 * sequence: license check, initialization, environment setup, pre-action, execution, post-action,
 * final status and resource reporting. State shared by these steps lives in protected fields (the
 * plan, its connection, the interrupt reason, cost and storage caps) and in a PlanStatus that a
 * one-second timer keeps saving once SetStatus has been called. Config changes, plan-flag changes
 * and fatal transfer errors can all cut the run short through Interrupt. ComputeExecutionStatus
 * later turns the recorded reason into the final result, and plan-flag changes also pause and
 * resume the run by holding a per-plan lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using TorbeRo.Backup.BackupService;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Status;
using TorbeRo.Backup.Engine.Status.Error;
using TorbeRo.Backup.Engine.Utils.Report;
using TorbeRo.Backup.Engine.WebService;
using TorbeRo.Base.Schedule;
using TorbeRo.Client.Options;

internal abstract class PlanRunner : IDisposable
{
	protected readonly BasePlan Plan;

	/// <summary>
	/// History of stored data taken from the scanner in PrepareSync; it supplies the stored sizes
	/// used for the cost and storage caps.
	/// </summary>
	protected UsageSnapshot Usage;

	protected FileScanner Scanner;

	/// <summary>
	/// Cancelled by Interrupt so that work observing this source stops; it is created once in the
	/// constructor and never replaced.
	/// </summary>
	protected readonly CancelSource Canceller;

	protected BaseConnection Connection;

	/// <summary>
	/// Why the run was stopped; None means not interrupted. Interrupt sets it, and RunPreAction
	/// sets PreActionFailed. Most steps check it before doing more work, and ComputeExecutionStatus
	/// maps it to the final status.
	/// </summary>
	protected EngineInterruptedReason InterruptReason;

	/// <summary>
	/// Set by OnFatalError only for errors the filter treats as fatal; ComputeExecutionStatus turns
	/// it into a FatalError result.
	/// </summary>
	protected Exception FatalException;

	protected SleepGuard SleepHold;

	/// <summary>
	/// True only when PrepareSync found the storage cap tighter than the cost cap. LimitBytes then
	/// holds that cap.
	/// </summary>
	protected bool LimitReached;

	protected long LimitBytes;

	/// <summary>
	/// Current transfer job. It is kept so Interrupt can stop it, and it is cleared by
	/// OnTransferFinished when the job reports completion.
	/// </summary>
	private FileRetentionJob retentionJob;

	private PlanStatus status;

	/// <summary>
	/// Created on the first SetStatus call and disposed by both Run2 and Dispose; while it lives it
	/// saves the status every second.
	/// </summary>
	internal Timer statusTimer;

	protected abstract void Execute();

	public PlanStatus GetStatus()
	{
		// The paused state is folded into the status lazily. Any reader of the status while paused
		// sees RunningPaused and saves it once; later reads skip the save because the mode already
		// matches.
		if (IsPaused() && status.Mode != ExecutionStatus.RunningPaused)
		{
			status.Save(ExecutionStatus.RunningPaused);
		}

		// Stays null until SetStatus runs. CheckLicense and Initialize dereference it, so
		// SetStatus must be called before Run2.
		return status;
	}

	public void SetStatus(PlanStatus value)
	{
		status = value;
		// Only the first call starts the timer, so replacing the status later keeps the same
		// timer. The timer then saves whichever status object is current. The first tick comes
		// after 1000 ms and repeats every 1000 ms.
		if (statusTimer == null)
		{
			statusTimer = new Timer(OnStatusTimer, null, 1000, 1000);
		}
	}

	private EventHandler pausedHandlers;

	private EventHandler resumedHandlers;

	protected readonly Notification2 Notifications;

	protected object SyncRoot;

	protected bool Interrupted;

	private bool paused;

	private DateTime lastNotificationTime;

	private bool finalized;

	protected DateTime StartTime = DateTime.UtcNow;

	protected long RemainingBytes = long.MaxValue;

	public PlanRunner(BasePlan plan)
	{
		Canceller = new CancelSource();
		Notifications = WebServiceFactory.GetNotification();
		SyncRoot = new object();
		// Starts the instant-notification interval at construction time, so
		// ShouldSendInstantNotification measures from here until the time is set again.
		SetLastNotificationTime(DateTime.Now);
		Plan = plan;
		// The connection may be null here; the constructor only skips the account registration,
		// and Initialize later rejects the null with AccountNotDefinedException.
		Connection = plan.GetActualConnection();
		if (Connection != null)
		{
			ErrorReporter.SetAccount(Connection);
		}
		EngineSettings.Instance.SslCertificateSubscribe();
		// Any configuration change during the run ends it: OnConfigChanged logs and interrupts
		// with FatalError.
		EngineEvents.GetInstance().AddConfigChangedHandler(new EventHandler<ConfigChangedArgs>(OnConfigChanged));
		EngineSettings.Instance.Proxer.SetCommonProxy();
	}

	private void OnConfigChanged(object sender, ConfigChangedArgs args)
	{
		Log2.Error(LogMessages.Messages.A());
		// No FatalException is recorded here, so the final status depends on ErrorHolder or on the
		// other branches of ComputeExecutionStatus.
		Interrupt(EngineInterruptedReason.FatalError);
	}

	/// <summary>
	/// A fixed prefix plus the plan ID, so each plan gets its own named lock and different plans
	/// never contend.
	/// </summary>
	private string GetLockName() { return LogMessages.Messages.a() + Plan.ID; }

	public void AcquireLock() { LockManager.TakePlanLock(GetLockName()); }

	public void ReleaseLock() { LockManager.ReleasePlanLock(GetLockName()); }

	public Mutex GetMutex() { return LockManager.GetPlanLock(GetLockName()); }

	public void StartPlan() { SetPlanFlag(Plan); }

	public static void SetPlanFlag(BasePlan plan)
	{
		try
		{
			var planFlag = new PlanFlag(plan.ID);
			// A failure to store the flag is only logged, so a run can continue without a saved
			// flag.
			PlanFlagStore.Save(planFlag);
		}
		catch (Exception e)
		{
			Log2.Error(LogMessages.Messages.B(), e);
		}
	}

	/// <summary>
	/// Synchronized locks on this instance, so concurrent add and remove calls cannot lose each
	/// other's changes to the delegate chain.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddPausedHandler(EventHandler handler)
	{
		pausedHandlers = (EventHandler)Delegate.Combine(pausedHandlers, handler);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemovePausedHandler(EventHandler handler)
	{
		pausedHandlers = (EventHandler)Delegate.Remove(pausedHandlers, handler);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddResumedHandler(EventHandler handler)
	{
		resumedHandlers = (EventHandler)Delegate.Combine(resumedHandlers, handler);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveResumedHandler(EventHandler handler)
	{
		resumedHandlers = (EventHandler)Delegate.Remove(resumedHandlers, handler);
	}

	public bool IsPaused() { return paused; }

	private void SetPaused(bool value)
	{
		paused = value;
	}

	protected DateTime GetLastNotificationTime() { return lastNotificationTime; }

	protected void SetLastNotificationTime(DateTime value)
	{
		lastNotificationTime = value;
	}

	public bool GetFinalized() { return finalized; }

	public void SetFinalized(bool value)
	{
		finalized = value;
	}

	protected virtual bool CheckLicense()
	{
		string message;
		bool expired;

		// The first rejection happens only when the license check fails and the plan cannot run
		// without a license. The log entry, the recorded error and the expired flag all come from
		// the check's out values.
		if (!LicenseCheck.A(out message, out expired) && !Plan.IsPlanCanBeRunnedWithoutLicense)
		{
			Log2.Fatal(message);
			var licenseError = new LicenseError(message);
			licenseError.Expired = expired;
			GetStatus().Error = licenseError;
			// Saving FatalError here and returning false makes Run2 stop before Initialize; no run
			// record or resource report is written in that case.
			GetStatus().Save(ExecutionStatus.FatalError);
			return false;
		}
		// A second rejection depends on a combination of capability and resource checks. It
		// records a general error and the FatalError status in the same way.
		if (!BackupCapabilities.q() && !BackupCapabilities.u() && ResourceChecker.B() && !ResourceChecker.c())
		{
			Log2.Error(LogMessages.Messages.b());
			var generalError = new GeneralError(ErrorText.a());
			GetStatus().Error = generalError;
			GetStatus().Save(ExecutionStatus.FatalError);
			return false;
		}

		return true;
	}

	internal void PrepareEnvironment()
	{
		try
		{
			// The priority is changed only when the setting differs from Normal. A failure, such
			// as a denied priority change, is logged and setup continues.
			if (EngineSettings.Instance.Priority != ProcessPriorityClass.Normal)
			{
				Process.GetCurrentProcess().PriorityClass = EngineSettings.Instance.Priority;
			}
		}
		catch (Exception e)
		{
			Log2.Error(LogMessages.Messages.C(), e);
		}

		ErrorReporter.Open();
		Log2.Info(LogMessages.Messages.c());
		ErrorReporter.BeginRun();
		// Sleep prevention is optional. If the hold cannot be taken, the run proceeds without it
		// and Dispose finds SleepHold null.
		if (EngineSettings.Instance.PreventSleepMode)
		{
			try
			{
				SleepHold = SleepBlocker.Hold();
			}
			catch (Exception e2)
			{
				Log2.Error(LogMessages.Messages.D(), e2);
			}
		}

		long maxMemoryUsage = EngineSettings.Instance.MemoryManagerMaxMemoryUsage;
		long maxDiskUsage = EngineSettings.Instance.MemoryManagerMaxDiskUsage;
		string temporaryFolder = EngineSettings.Instance.MemoryManagerTemporaryFolder;
		// The memory manager is sized from settings before any scan or transfer allocates through
		// it; ReportResources releases it at the end.
		MemoryManager.GetInstance().Configure(maxMemoryUsage, maxDiskUsage, temporaryFolder);
		// Shares are mapped in the order GetSortedNetworkShares gives; Dispose later disconnects
		// every share in the settings.
		NetworkShareMapper.Map(EngineSettings.Instance.GetSortedNetworkShares());
		if (Connection != null)
		{
			Connection.SetChunkSize();
		}
	}

	protected virtual void OnBeforeStart()
	{
	}

	protected virtual void OnAfterStart()
	{
	}

	protected virtual void LogConnectionDetails()
	{
		// Connections of this one type also log a folder path and the configured user; all others
		// log only bucket and backup path.
		if (Connection is SGConnection)
		{
			Log2.Info(LogMessages.Messages.d(), (Connection as SGConnection).SGFolderPath, Connection.Bucket, Connection.BackupPath);
			Log2.Info(LogMessages.Messages.E(), EngineSettings.Instance.MBSUser);
		}
		else
		{
			Log2.Info(LogMessages.Messages.e(), Connection.Bucket, Connection.BackupPath);
		}

		Log2.Info(LogMessages.Messages.F(), Plan.UseEncryption);
	}

	protected virtual void LogVersionInfo()
	{
		try
		{
			// Reads the file version from the executing assembly's location; any failure there is
			// only logged.
			Log2.Info(LogMessages.Messages.f(), GetStatus().Mode.ToString(), GetStatus().ElapsedTime.ToString(),
				FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion);
		}
		catch (Exception e)
		{
			Log2.Error(LogMessages.Messages.G(), e);
		}
	}

	internal void RunPreAction()
	{
		// The pre-action runs only if all of these hold: a capability check passes, nothing has
		// interrupted the run yet, the schedule is not _Immediate, and an enabled pre-action
		// exists.
		if (BackupCapabilities.n() && InterruptReason == EngineInterruptedReason.None && Plan.Schedule.RecurType != RecurType._Immediate &&
			Plan.Actions != null && Plan.Actions.Pre != null && Plan.Actions.Pre.Enabled)
		{
			GetStatus().Save(ExecutionStatus.RunningPreAction);
			Plan.Actions.Pre.Run();
			// An interrupt during the action skips both the report entry and the failure handling.
			if (InterruptReason == EngineInterruptedReason.None)
			{
				string message = Plan.Actions.Pre.Failed ? Plan.Actions.Pre.ErrorMessage : null;
				// An entry is recorded even on success, with a null message; only a failed action
				// carries its error text.
				var backupTask = new ErrorEvent(Plan.GetActualConnection(), message,
					OperationTypes.BackupBeforeActionCommand, Plan.Actions.Pre.FullCommandLine, 0L, Plan.ID,
					DateTime.Now, 0);
				ErrorReporter.Add(backupTask);
				if (Plan.Actions.Pre.Failed && Plan.Actions.Pre.TerminateOnFailure)
				{
					// Only a failing action marked TerminateOnFailure stops the run. Later steps
					// see the reason and skip their work, and ComputeExecutionStatus reports
					// FatalError. A non-terminating failure is left for ComputeExecutionStatus to
					// report as Incomplete.
					InterruptReason = EngineInterruptedReason.PreActionFailed;
				}
			}
		}
	}

	protected string GetLicenseKey()
	{
		// The license key and the trial values are mutually exclusive: the key is returned only
		// when this gate passes, and the trial values only when it fails and a second capability
		// check passes. Otherwise all are null.
		if (LicenseGate<LicenseEdition>.B())
		{
			return LicenseData.Instance.LicenseKey;
		}
		return null;
	}

	protected string GetTrialKey()
	{
		if (!LicenseGate<LicenseEdition>.B() && BackupCapabilities.aC())
		{
			return LicenseData.Instance.TrialKey;
		}
		return null;
	}

	protected string GetTrialExpiry()
	{
		if (!LicenseGate<LicenseEdition>.B() && BackupCapabilities.aC())
		{
			return LicenseData.Instance.TrialExpiresOn.ToString();
		}
		return null;
	}

	protected BackupStatuses GetBackupStatus()
	{
		BackupStatuses result = BackupStatuses.Success;
		// FatalError and Incomplete both map to Failed, and Warning maps to Warning. Every other
		// mode, including Interrupted and Paused, counts as Success.
		if (GetStatus().Mode == ExecutionStatus.FatalError)
		{
			result = BackupStatuses.Failed;
		}
		else if (GetStatus().Mode == ExecutionStatus.Incomplete)
		{
			result = BackupStatuses.Failed;
		}
		else if (GetStatus().Mode == ExecutionStatus.Warning)
		{
			result = BackupStatuses.Warning;
		}

		return result;
	}

	protected CloudStorageProvider GetCloudProvider()
	{
		return MapCloudProvider(Connection);
	}

	/// <summary>
	/// Type tests run in order and the first match wins, so a subclass must be tested before any
	/// base type it derives from. Some connection types share one provider value.
	/// </summary>
	protected static CloudStorageProvider MapCloudProvider(BaseConnection connection)
	{
		CloudStorageProvider result;
		if (connection is S3Connection)
		{
			result = CloudStorageProvider.Amazon;
		}
		else if (connection is WalrusConnection)
		{
			result = CloudStorageProvider.Walrus;
		}
		else if (connection is AzureConnection)
		{
			result = CloudStorageProvider.Azure;
		}
		else if (connection is GoogleBaseConnection)
		{
			result = CloudStorageProvider.Google;
		}
		else if (connection is GoogleDriveBaseConnection)
		{
			result = CloudStorageProvider.Google;
		}
		else if (connection is SGConnection)
		{
			result = CloudStorageProvider.MBS;
		}
		else if (connection is MezeoConnection)
		{
			result = CloudStorageProvider.Mezeo;
		}
		else if (connection is FileSystemConnection)
		{
			result = CloudStorageProvider.Filesystem;
		}
		else if (connection is ConnectriaConnection)
		{
			result = CloudStorageProvider.Connectria;
		}
		else if (connection is ScalityConnection)
		{
			result = CloudStorageProvider.Scality;
		}
		else if (connection is TiscaliConnection)
		{
			result = CloudStorageProvider.Tiscali;
		}
		else if (connection is HostEuropeConnection)
		{
			result = CloudStorageProvider.HostEurope;
		}
		else if (connection is SeewebConnection)
		{
			result = CloudStorageProvider.Seeweb;
		}
		else if (connection is DunkelConnection)
		{
			result = CloudStorageProvider.TordaFen;
		}
		else if (connection is RackspaceConnection)
		{
			result = CloudStorageProvider.Rackspace;
		}
		else if (connection is ClodoConnection)
		{
			result = CloudStorageProvider.Clodo;
		}
		else if (connection is HPCloudConnection)
		{
			result = CloudStorageProvider.HPCloud;
		}
		else if (connection is GlacierConnection)
		{
			result = CloudStorageProvider.Glacier;
		}
		else if (connection is ArubaCloudConnection)
		{
			result = CloudStorageProvider.Aruba;
		}
		else if (connection is ConstantConnection)
		{
			result = CloudStorageProvider.Constant;
		}
		else if (connection is CloudianConnection)
		{
			result = CloudStorageProvider.Cloudian;
		}
		else if (connection is HitachiConnection)
		{
			result = CloudStorageProvider.Hitachi;
		}
		else if (connection is DreamObjectsConnection)
		{
			result = CloudStorageProvider.DreamObjects;
		}
		else if (connection is EasyStorageConnection)
		{
			result = CloudStorageProvider.EasyStorage;
		}
		else if (connection is GreenQloudConnection)
		{
			result = CloudStorageProvider.GreenQloud;
		}
		else if (connection is HaylixConnection)
		{
			result = CloudStorageProvider.Haylix;
		}
		else if (connection is SFTPConnection)
		{
			result = CloudStorageProvider.SFTP;
		}
		else if (connection is FTPConnection)
		{
			result = CloudStorageProvider.FTP;
		}
		else if (connection is SoftLayerConnection)
		{
			result = CloudStorageProvider.SoftLayer;
		}
		else if (connection is ThinkOnConnection)
		{
			result = CloudStorageProvider.ThinkOn;
		}
		else if (connection is CloudWattConnection)
		{
			result = CloudStorageProvider.CloudWatt;
		}
		else if (connection is HavenCoConnection)
		{
			result = CloudStorageProvider.HavenCo;
		}
		else if (connection is HPHelionConnection)
		{
			result = CloudStorageProvider.HPCloud;
		}
		else if (connection is OpenStackConnection)
		{
			result = CloudStorageProvider.OpenStack;
		}
		else if (connection is IDCFrontierConnection)
		{
			result = CloudStorageProvider.IDCFrontier;
		}
		else
		{
			result = CloudStorageProvider.Unknown;
			// A null connection fails every is test and reaches this line, where GetType throws
			// NullReferenceException.
			Log2.Error(LogMessages.Messages.g(), connection.GetType().ToString());
		}

		return result;
	}

	protected ActionCommandInfo GetPreCommand()
	{
		if (Plan.Actions != null && Plan.Actions.Pre != null && Plan.Actions.Pre.Enabled)
		{
			return BuildCommandInfo(Plan.Actions.Pre);
		}
		return null;
	}

	protected ActionCommandInfo GetPostCommand()
	{
		if (Plan.Actions != null && Plan.Actions.Post != null && Plan.Actions.Post.Enabled)
		{
			return BuildCommandInfo(Plan.Actions.Post);
		}
		return null;
	}

	protected ActionCommandInfo BuildCommandInfo(BackupAction action)
	{
		var actionCommandInfo = new ActionCommandInfo();
		actionCommandInfo.Command = action.CommandLine;
		actionCommandInfo.ErrorMessage = action.ErrorMessage;
		// Not executed gives NotExecuted regardless of Failed. Otherwise Failed decides between
		// Failed and Success, so every action gets exactly one of the three results.
		if (!action.Executed)
		{
			actionCommandInfo.Result = ActionCommandResult.NotExecuted;
		}
		else if (action.Executed && action.Failed)
		{
			actionCommandInfo.Result = ActionCommandResult.Failed;
		}
		else if (action.Executed && !action.Failed)
		{
			actionCommandInfo.Result = ActionCommandResult.Success;
		}

		return actionCommandInfo;
	}

	protected CostEstimatesInfo GetCostEstimates()
	{
		CostEstimatesInfo result = null;
		try
		{
			// A new object is built on every call. The threshold and warning methods call this
			// repeatedly, so each call re-reads the connection and the scanner size. Any
			// exception, such as a null Connection, is logged and yields null.
			if (Connection.CostShowEstimation)
			{
				result = new CostEstimatesInfo();
				// Before PrepareSync creates the scanner, the size is 0.
				result.CurrentDataSize = ((Scanner == null) ? 0L : Scanner.GetStoredSize());
				result.PriceGB = Connection.CostPriceGB;
				result.ThresholdCost = Connection.CostThreshold;
				result.UseThreshold = Connection.CostThresholdEnabled;
			}
		}
		catch (Exception e)
		{
			Log2.Error(LogMessages.Messages.H(), e);
		}

		return result;
	}

	protected string GetThresholdText()
	{
		if (GetCostEstimates() == null || !GetCostEstimates().UseThreshold)
		{
			return string.Empty;
		}

		return String.Format(LogMessages.Messages.h(), GetCostEstimates().ThresholdCost);
	}

	protected string GetCostWarning()
	{
		if (GetCostEstimates() == null || !GetCostEstimates().UseThreshold)
		{
			return string.Empty;
		}

		// Bytes are converted to binary gigabytes and priced linearly; for example, 950 GB at 0.1
		// per GB costs 95.
		double gb = GetCostEstimates().CurrentDataSize / 1024.0 / 1024.0 / 1024.0;
		double cost = GetCostEstimates().PriceGB * gb;

		double limit = 0;
		if (GetCostEstimates().ThresholdCost > 0)
		{
			// The warning band starts at 90% of the threshold. With a threshold of 100 the limit
			// is 90: a cost of 95 falls in the band and gives the first message, and a cost of 100
			// or more gives the second. A threshold of zero or less leaves the limit at 0, which
			// disables both messages.
			limit = GetCostEstimates().ThresholdCost - (GetCostEstimates().ThresholdCost * 0.1);
		}

		if (limit != 0 && cost != 0 && cost >= limit && cost < GetCostEstimates().ThresholdCost)
		{
			return LogMessages.Messages.I();
		}

		if (limit != 0 && cost != 0 && cost >= GetCostEstimates().ThresholdCost)
		{
			return LogMessages.Messages.i();
		}

		return string.Empty;
	}

	protected NotificationSender BuildNotification(string errorDetails, bool hasHtmlReport)
	{
		string text = Environment.MachineName;
		// When the backup path differs from the machine name under ordinal comparison, both are
		// combined into one display name; otherwise the machine name is used alone.
		if (string.CompareOrdinal(text, Plan.GetActualConnection().BackupPath) != 0)
		{
			text = string.Format(LogMessages.Messages.J(), text, Plan.GetActualConnection().BackupPath);
		}

		var sender = new NotificationSender();
		sender.SetErrors(errorDetails);
		sender.SetPlanName(Plan.Name);
		sender.SetComputerName(text);
		sender.SetBucket(Plan.GetActualConnection().Bucket);
		sender.SetDuration(DurationFormatter.Format(GetStatus().ElapsedTime));
		sender.SetVersion(Assembly.GetExecutingAssembly().GetName().Version.ToString());
		sender.SetProductAlias(EngineSettings.ProductAlias);
		// Each Get*Command call builds a fresh info object, so the null test and the value read
		// are separate calls against the same plan actions.
		sender.SetPreCommand((GetPreCommand() == null) ? string.Empty : GetPreCommand().Command);
		sender.SetPreCommandResult((GetPreCommand() == null) ? string.Empty : GetPreCommand().Result.ToString());
		sender.SetPreCommandError((GetPreCommand() == null) ? string.Empty : GetPreCommand().ErrorMessage);
		sender.SetPostCommand((GetPostCommand() == null) ? string.Empty : GetPostCommand().Command);
		sender.SetPostCommandResult((GetPostCommand() == null) ? string.Empty : GetPostCommand().Result.ToString());
		sender.SetPostCommandError((GetPostCommand() == null) ? string.Empty : GetPostCommand().ErrorMessage);
		sender.SetCostThreshold(GetThresholdText());
		sender.SetCostWarning(GetCostWarning());
		sender.SetProductId(EngineSettings.ProductID);
		sender.SetRunOn(GetStatus().LastRunTime.ToString(CultureInfo.CurrentCulture));
		sender.SetSucceeded(GetBackupStatus() == BackupStatuses.Success);
		sender.SetSubject(Plan.Notification.Subject);
		sender.SetHtmlReport(hasHtmlReport);
		return sender;
	}

	protected void FillNotification(BackupNotificationBase notification, string message, bool isFileBackup)
	{
		string text = Environment.MachineName;
		if (string.CompareOrdinal(text, Plan.GetActualConnection().BackupPath) != 0)
		{
			text = string.Format(LogMessages.Messages.J(), text, Plan.GetActualConnection().BackupPath);
		}

		notification.ComputerName = text;
		notification.PlanName = Plan.Name;
		notification.RunOn = GetStatus().LastRunTime.ToString(CultureInfo.CurrentCulture);
		notification.Duration = DurationFormatter.Format(GetStatus().ElapsedTime);
		notification.BuildNumber = Assembly.GetExecutingAssembly().GetName().Version.ToString();
		notification.UserEmail = EngineSettings.Instance.NotificationSettings.Email;
		notification.Serial = LicenseGate<LicenseEdition>.E();
		notification.BackupStatus = GetBackupStatus();
		notification.Message = message;
		notification.StorageProvider = MapCloudProvider(Connection);
		notification.PreBackupCommand = GetPreCommand();
		notification.PostBackupCommand = GetPostCommand();
		// Only two plan types are distinguished; the caller decides which through isFileBackup.
		notification.PlanType = (isFileBackup ? PlanTypes.FileBackup : PlanTypes.ImageBackup);
		notification.Alias = EngineSettings.ProductAlias;
		notification.BucketName = Plan.GetActualConnection().Bucket;
		notification.UserName = EngineSettings.Instance.NotificationSettings.UserName;
		notification.LicenseKey = GetLicenseKey();
		notification.TrialKey = GetTrialKey();
		notification.TrialExpiresOn = GetTrialExpiry();
		notification.CostEstimatesInfo = GetCostEstimates();
		notification.Subject = Plan.Notification.Subject;
		notification.ProductID = EngineSettings.ProductID;
	}

	protected virtual void OnFinished()
	{
	}

	protected virtual bool ShouldNotify()
	{
		bool result = Plan.Notification.SendNotification;
		// With OnlyOnFailure set, a notification goes out only for FatalError, Incomplete or
		// Warning. Interrupted and Success runs are suppressed even when SendNotification is on.
		if (Plan.Notification.OnlyOnFailure &&
			GetStatus().Mode != ExecutionStatus.FatalError &&
			GetStatus().Mode != ExecutionStatus.Incomplete &&
			GetStatus().Mode != ExecutionStatus.Warning)
		{
			result = false;
		}

		return result;
	}

	protected void PrepareSync(bool fullScan)
	{
		Log2.Info(LogMessages.Messages.j());
		// The progress handler is attached before the sync starts, so the sync's progress updates
		// reach the status and can be cancelled through OnSyncProgress.
		SyncTask.AddProgressHandler(new EventHandler<ProgressArgs>(OnSyncProgress));
		// The optional sync runs only if nothing has interrupted the run. Its progress handler may
		// cancel it midway, and the scanner setup below is skipped if an interrupt arrived
		// meanwhile.
		if (InterruptReason == EngineInterruptedReason.None && Plan.SyncBeforeRun)
		{
			Log2.Info(LogMessages.Messages.K());
			var syncTask = new SyncTask(Plan.GetActualConnection(), (string)null);
			syncTask.Run();
		}

		if (InterruptReason == EngineInterruptedReason.None)
		{
			Scanner = new FileScanner(Plan.GetActualConnection(), true, fullScan);
			Scanner.NeedScanFiles = true;
			Scanner.ShowDirectoriesToBrowser = true;
			Scanner.ExcludeMySQLLogFiles = true;
			Scanner.ExcludeMSSQLLogFiles = true;
			Scanner.DontUseStandBy = true;
			Scanner.CheckConnectionBeforeScan = true;
			Scanner.ExcludeOracleLogFiles = true;
			Usage = Scanner.GetHistory();
			if (Connection.CostThresholdEnabled && Connection.CostShowEstimation)
			{
				long before = Usage.GetStoredSize();
				try
				{
					// The cost cap becomes the bytes still affordable: threshold / price in GB,
					// converted to bytes, minus what is already stored. For example, a threshold
					// of 10 at 0.5 per GB gives 20 GB (21474836480 bytes) before the subtraction.
					// A zero price gives infinity, and an out-of-range result throws in the
					// checked cast; both cases leave the cap at long.MaxValue.
					RemainingBytes = checked((long)(Connection.CostThreshold * 1024.0 * 1024.0 * 1024.0 / Connection.CostPriceGB - before));
				}
				catch (OverflowException)
				{
					RemainingBytes = long.MaxValue;
				}
			}

			// A second cap is applied only when aD() returns less than long.MaxValue.
			if (BackupCapabilities.aD() < long.MaxValue)
			{
				long available;
				long limit;
				if (Connection is FileSystemConnection)
				{
					// File-system targets are exempt from this cap. With available at
					// long.MaxValue, the comparison below can never lower RemainingBytes.
					available = long.MaxValue;
					limit = long.MaxValue;
				}
				else
				{
					if (Connection is GlacierConnection)
					{
						limit = BackupCapabilities.ad();
						List<BaseConnection> accounts = EngineSettings.Instance.Accounts;
						// Glacier targets use ad() as their limit and subtract only the usage
						// stored on Glacier accounts. Other targets use aD() and subtract usage
						// stored on accounts that are neither file-system nor Glacier. The checked
						// subtraction throws OverflowException to the caller rather than wrapping.
						available = checked(limit - Usage.GetStoredSize(accounts.Where(IsGlacierAccount)));
					}
					else
					{
						limit = BackupCapabilities.aD();
						List<BaseConnection> accounts = EngineSettings.Instance.Accounts;
						available = checked(limit - Usage.GetStoredSize(accounts.Where(IsRegularAccount)));
					}
				}

				// The tighter of the two caps wins. LimitReached and LimitBytes are set only when
				// the storage cap is the tighter one.
				if (available < RemainingBytes)
				{
					RemainingBytes = available;
					LimitReached = true;
					LimitBytes = limit;
				}
			}
		}
	}

	protected virtual void RunPostAction(bool force = false)
	{
		// force lets the post-action run after an interrupt. Without RunOnBackupFailure, it runs
		// only when the computed status is Success. That status is computed without logging and
		// before this post-action runs, so only earlier outcomes count.
		if (BackupCapabilities.n() && 
			(force || InterruptReason == EngineInterruptedReason.None) && 
			Plan.Schedule.RecurType != RecurType._Immediate && 
			Plan.Actions != null && 
			Plan.Actions.Post != null && 
			Plan.Actions.Post.Enabled && 
			(
				Plan.Actions.Post.RunOnBackupFailure || 
				GetExecutionStatus(false) == ExecutionStatus.Success
			))
		{
			GetStatus().Save(ExecutionStatus.RunningPostAction);
			Plan.Actions.Post.Run();
			string message = Plan.Actions.Post.Failed ? Plan.Actions.Post.ErrorMessage : null;
			// As with the pre-action, a report entry is added on success too, with a null message.
			var backupTask = new ErrorEvent(Plan.GetActualConnection(), message,
				OperationTypes.BackupAfterActionCommand, Plan.Actions.Post.FullCommandLine, 0L, Plan.ID, DateTime.Now, 0);
			ErrorReporter.Add(backupTask);
		}
	}

	internal virtual void Interrupt(EngineInterruptedReason reason)
	{
		Log2.Warning(LogMessages.Messages.k(), reason);
		InterruptReason = reason;
		// Cancelling before stopping the actions and the transfer lets any work that observes the
		// source begin winding down first.
		Canceller.Cancel();
		if (Plan.Actions != null)
		{
			if (Plan.Actions.Pre != null) { Plan.Actions.Pre.Cancel(); }

			if (Plan.Actions.Post != null) { Plan.Actions.Post.Cancel(); }
		}

		if (retentionJob != null)
		{
			try
			{
				retentionJob.Stop();
				Log2.Warning(LogMessages.Messages.L());
			}
			catch (Exception e)
			{
				Log2.Error(LogMessages.Messages.l(), e);
			}
		}

		// The Paused status is provisional: SaveFinalStatus later replaces it with the status
		// computed from InterruptReason.
		GetStatus().Save(ExecutionStatus.Paused);
		Interrupted = true;
	}

	protected bool IsInterrupted()
	{
		return (InterruptReason != EngineInterruptedReason.None);
	}

	/// <summary>
	/// Lets a subclass bail out of deep work with OperationCanceledException. Run2 catches it like
	/// any other exception and records a FatalError.
	/// </summary>
	protected void ThrowIfInterrupted()
	{
		if (IsInterrupted())
		{
			throw new OperationCanceledException();
		}
	}

	protected virtual void Initialize()
	{
		// A missing connection is reported by type so that Run2's handler records
		// AccountNotDefinedError instead of a general error.
		if (Connection == null)
		{
			throw new AccountNotDefinedException();
		}
		Connection.SetCloudOptions();
		StartPlan();
		// From here on, external flag changes can pause, resume or interrupt this run through
		// OnPlanFlagChanged.
		PlanFlagStore.AddChangedHandler(new EventHandler<PlanFlagArgs>(OnPlanFlagChanged));
		EngineSettings.Instance.EnableBandwidthWatcher();
		ErrorReporter.SetAccount(Connection);
		// Writes an initial run record with zero processor time and memory; ReportResources later
		// overwrites it with the real figures.
		ErrorReporter.SaveRun(Plan.ID, GetStatus(), new TimeSpan(0L), 0L);
	}

	private void OnPlanFlagChanged(object sender, PlanFlagArgs args)
	{
		PlanFlag planFlag = args.GetFlag();
		if (planFlag == null)
		{
			Log2.Fatal(LogMessages.Messages.M(), new object[0]);
		}
		else
		{
			// Trailing backslashes are trimmed, and folders compare case-insensitively, so the
			// same folder written with or without a final separator still matches. Flags for other
			// plans or other settings folders are ignored.
			string settingsFolder = EngineSettings.DefaultSettingsFolder.TrimEnd('\\');
			string planFolder = planFlag.PlanFolder.TrimEnd('\\');
			if (!(planFlag.PlanID != Plan.ID) && string.Compare(settingsFolder, planFolder, StringComparison.OrdinalIgnoreCase) == 0)
			{
				try
				{
					// The branches are checked in this order: pause and resume transitions take
					// priority. The interrupt flags are acted on only when the paused state
					// already matches the flag.
					if (planFlag.Paused && !IsPaused())
					{
						Log2.Info(LogMessages.Messages.m());
						GetStatus().Save(ExecutionStatus.RunningPaused);
						// The per-plan lock is held for the whole pause. It is taken before the
						// paused handlers run and released only on resume or on an interrupt.
						AcquireLock();
						SetPaused(true);
						if (pausedHandlers != null)
						{
							pausedHandlers(this, EventArgs.Empty);
						}

						Log2.Debug(LogMessages.Messages.N());
					}
					else if (!planFlag.Paused && IsPaused())
					{
						Log2.Info(LogMessages.Messages.n());
						// Resume runs the steps in reverse order: the flag is cleared and the
						// handlers are notified before the lock is released.
						SetPaused(false);
						if (resumedHandlers != null)
						{
							resumedHandlers(this, EventArgs.Empty);
						}

						Log2.Debug(LogMessages.Messages.O());
						ReleaseLock();
					}
					else if (planFlag.InterruptBySchedule)
					{
						Log2.Warning(LogMessages.Messages.o());
						// A paused run is unpaused and its lock released before interrupting, so
						// the lock is not left held after the run ends.
						if (IsPaused())
						{
							Log2.Debug(LogMessages.Messages.O());
							SetPaused(false);
							ReleaseLock();
						}

						Interrupt(EngineInterruptedReason.Schedule);
					}
					else if (planFlag.ForceInterrupt)
					{
						Log2.Warning(LogMessages.Messages.P());
						if (IsPaused())
						{
							Log2.Debug(LogMessages.Messages.O());
							SetPaused(false);
							ReleaseLock();
						}

						Interrupt(EngineInterruptedReason.Manual);
					}
				}
				catch (Exception e)
				{
					// A failure while handling a flag is logged and does not propagate into the
					// flag store's notification.
					Log2.Error(LogMessages.Messages.p(), e);
				}
			}
		}
	}

	public bool Run2()
	{
		try
		{
			// A license rejection returns before Initialize, so no run record or resource report
			// is written.
			if (!CheckLicense())
			{
				return false;
			}

			Initialize();
			OnBeforeStart();
			LogConnectionDetails();
			PrepareEnvironment();
			RunPreAction();
			Execute();
			GetStatus().UpdateTotalCounters();
			GetStatus().Save();
			RunPostAction(false);
			OnAfterStart();
			SaveFinalStatus();
			ReportResources();
			// OnFinished, the subclass's completion hook, is skipped only for manual interrupts.
			// Schedule, fatal and normal endings all reach it.
			if (InterruptReason != EngineInterruptedReason.Manual)
			{
				OnFinished();
			}

			LogVersionInfo();
			GetStatus().SaveAlways();
			if (statusTimer != null)
			{
				statusTimer.Dispose();
			}

			// Only a final Success counts as success; Warning, Incomplete, Interrupted and
			// FatalError all return false.
			return GetStatus().Mode == ExecutionStatus.Success;
		}
		catch (Exception e)
		{
			Log2.Fatal(LogMessages.Messages.Q(), e);
			try
			{
				// GetStatus can be null if the failure came before SetStatus; in that case only
				// the resource report runs.
				if (GetStatus() != null)
				{
					GetStatus().TimeLeft = new TimeSpan(0L);
					if (e is AccountNotDefinedException)
					{
						GetStatus().Error = new AccountNotDefinedError();
					}
					else
					{
						GetStatus().Error = new GeneralError(e.Message);
					}

					GetStatus().Save(ExecutionStatus.FatalError);
					// OnFinished runs here even after a manual interrupt, because this path
					// records FatalError regardless of the interrupt reason.
					OnFinished();
				}
			}
			catch (Exception e2)
			{
				Log2.Error(LogMessages.Messages.q(), e2);
			}

			ReportResources();
			return false;
		}
	}

	public virtual void Dispose()
	{
		if (statusTimer != null)
		{
			// Run2 may already have disposed the timer; a second Dispose on a Timer has no further
			// effect.
			statusTimer.Dispose();
		}

		foreach (NetworkCredentialsSettings networkShare in EngineSettings.Instance.NetworkShares)
		{
			networkShare.Disconnect();
		}

		AccountManager.ReleaseAll();
		ErrorReporter.EndRun();
		if (SleepHold != null)
		{
			try
			{
				SleepHold.Dispose();
			}
			catch
			{
				Log2.Error(LogMessages.Messages.R());
			}
		}

		// Request counters are logged only when the setting equals a fixed string from
		// LogMessages.
		if (EngineSettings.Instance.LogRequestCountersOnExit == LogMessages.Messages.r())
		{
			Dictionary<string, RequestCounter> dictionary = RequestCounters.GetInstance().GetCounters();
			foreach (KeyValuePair<string, RequestCounter> keyValuePair in dictionary)
			{
				Log2.Info(LogMessages.Messages.S(), keyValuePair.Key, keyValuePair.Value.aZx, keyValuePair.Value.aZY);
			}
		}

		SettingsFiles.DeleteCopies();
	}

	protected void OnFatalError(object sender, ErrorArgs args)
	{
		// Only errors accepted by the filter stop the run; other failures reported by the transfer
		// are ignored here.
		if (FatalErrorFilter.IsFatal(args.GetError()))
		{
			FatalException = args.GetError();
			Interrupt(EngineInterruptedReason.FatalError);
		}
	}

	protected void ReportResources()
	{
		try
		{
			var processorTime = new TimeSpan(0L);
			long peakMemory = 0L;

			// Process statistics are read in their own try block, so a failure there still saves
			// the run record with zero values.
			try
			{
				Process currentProcess = Process.GetCurrentProcess();
				processorTime = currentProcess.TotalProcessorTime;
				peakMemory = currentProcess.PeakPagedMemorySize64;
			}
			catch (Exception e)
			{
				Log2.Error(LogMessages.Messages.s(), e);
			}

			if (Plan != null)
			{
				ErrorReporter.SaveRun(Plan.ID, GetStatus(), processorTime, peakMemory);
			}

			Log2.Info(LogMessages.Messages.T(), new object[] { SizeFormatter.FormatDuration(DateTime.UtcNow.Subtract(StartTime)), SizeFormatter.Format(peakMemory), SizeFormatter.FormatDuration(processorTime) } );
			// The memory manager configured in PrepareEnvironment is released after every report,
			// on both the success and the failure path of Run2.
			MemoryManager.GetInstance().Release();
		}
		catch (Exception e2)
		{
			Log2.Error(LogMessages.Messages.t(), e2);
		}
	}

	internal void SaveFinalStatus()
	{
		BaseError error;
		// Logging is enabled here, so the reason for the final status is written once. The error
		// found, or null on Success, replaces any error stored earlier.
		ExecutionStatus newStatus = ComputeExecutionStatus(true, out error);
		GetStatus().Error = error;
		GetStatus().Save(newStatus);
	}

	private ExecutionStatus GetExecutionStatus(bool log)
	{
		BaseError baseError;
		return ComputeExecutionStatus(log, out baseError);
	}

	protected virtual ExecutionStatus ComputeExecutionStatus(bool log, out BaseError error)
	{
		error = null;
		bool expired = false;
		string expiredMessage = string.Empty;
		// License expiry is checked only when both a capability check and the license gate pass. A
		// failure reading the expiry is logged and treated as not expired.
		if (BackupCapabilities.j() && LicenseGate<LicenseEdition>.B())
		{
			try
			{
				DateTime expiry = LicenseExpiry.H();
				if (DateTime.Now > expiry)
				{
					expired = true;
					expiredMessage = new LicenseExpiredException(expiry).Message;
				}
			}
			catch (Exception e)
			{
				Log2.Error(LogMessages.Messages.U(), e);
			}
		}

		// The checks run in this order: expired license, schedule stop, manual stop, a recorded
		// error, terminating pre-action failure, fatal transfer error, non-terminating pre-action
		// failure, post-action failure. The first match decides the result. An interrupt with
		// reason FatalError has no branch of its own.
		if (expired)
		{
			error = new ExpectedError(expiredMessage);
			return ExecutionStatus.Incomplete;
		}

		if (InterruptReason == EngineInterruptedReason.Schedule)
		{
			if (log)
			{
				Log2.Warning(LogMessages.Messages.u());
			}

			error = new ExpectedError
			(
				string.Format(TorbeRo.Backup.Engine.Properties.Resources.planStatusDescription_InterruptedByStopAfter,
					Plan.Schedule.StopAfter)
			);
			// A stop caused by the schedule's time limit is a Warning and names the configured
			// StopAfter value. A manual stop below returns Interrupted with no error.
			return ExecutionStatus.Warning;
		}

		if (InterruptReason == EngineInterruptedReason.Manual)
		{
			if (log)
			{
				Log2.Warning(LogMessages.Messages.V());
			}

			return ExecutionStatus.Interrupted;
		}

		if (ErrorHolder.GetInstance().LastError != null)
		{
			if (log)
			{
				Log2.Error(LogMessages.Messages.v(), ErrorHolder.GetInstance().LastError.Message);
			}

			error = ErrorHolder.GetInstance().LastError;
			// The snapshot message is only logged; the status is FatalError either way.
			if (log && ErrorHolder.GetInstance().SnapshotHeld)
			{
				Log2.Error(LogMessages.Messages.W());
			}

			return ExecutionStatus.FatalError;
		}

		if (InterruptReason == EngineInterruptedReason.PreActionFailed)
		{
			if (log)
			{
				Log2.Error(LogMessages.Messages.w());
			}

			error = new ExpectedError(Plan.Actions.Pre.ErrorMessage);
			return ExecutionStatus.FatalError;
		}

		if (FatalException != null)
		{
			if (log)
			{
				Log2.Error(LogMessages.Messages.X(), FatalException);
			}

			error = new GeneralError(string.Format(ErrorText.B(), FatalException.Message));
			return ExecutionStatus.FatalError;
		}

		// A pre-action that failed without TerminateOnFailure lets the backup finish, but it marks
		// the result Incomplete.
		if (Plan.Actions != null && Plan.Actions.Pre != null && Plan.Actions.Pre.Executed && Plan.Actions.Pre.Failed && !Plan.Actions.Pre.TerminateOnFailure)
		{
			error = new ExpectedError(Plan.Actions.Pre.ErrorMessage);
			return ExecutionStatus.Incomplete;
		}

		if (Plan.Actions != null && 
			Plan.Actions.Post != null && 
			Plan.Actions.Post.Executed && 
			Plan.Actions.Post.Failed)
		{
			error = new ExpectedError(Plan.Actions.Post.ErrorMessage);
			return ExecutionStatus.Incomplete;
		}

		return ExecutionStatus.Success;
	}

	protected bool ShouldSendInstantNotification()
	{
		// This only measures the interval since the last notification and never updates the time
		// itself; callers must call SetLastNotificationTime after sending.
		if (DateTime.Now.Subtract(GetLastNotificationTime()) > EngineSettings.Instance.InstantBackupNotificationInterval)
		{
			Log2.Warning(LogMessages.Messages.x(), new object[0]);
			return true;
		}

		return false;
	}

	protected FileRetentionJob CreateTransfer(UsageSnapshot usage, bool trackDeletions)
	{
		// The job is stored before handlers are attached so Interrupt can stop it from then on. A
		// later call replaces the stored job.
		retentionJob = new FileRetentionJob(usage);
		retentionJob.AddFileProcessed(new EventHandler<FileProcessedArgs>(OnFileProcessed));
		retentionJob.AddFinished(new EventHandler(OnTransferFinished));
		retentionJob.AddFailed(new EventHandler<ErrorArgs>(OnFatalError));
		retentionJob.AddFileDeleted(new EventHandler<FileDeletedArgs>(OnFileDeleted));
		if (trackDeletions)
		{
			// The progress handler is added after OnFileDeleted. If handlers run in registration
			// order, the count it reads already includes the file just deleted.
			retentionJob.AddFileDeleted(new EventHandler<FileDeletedArgs>(OnDeleteProgress));
		}

		return retentionJob;
	}

	private void OnFileProcessed(object sender, FileProcessedArgs args)
	{
		GetStatus().LastFile = args.GetPath();
		GetStatus().Save();
	}

	private void OnFileDeleted(object sender, FileDeletedArgs args)
	{
		try
		{
			var deletedFile = new ErrorEvent(args.GetFile());
			ErrorReporter.Add(deletedFile);
			if (GetStatus() != null)
			{
				var planStatus = GetStatus();
				// The checked increment throws OverflowException on overflow; the catch below logs
				// it like any other failure.
				planStatus.DeletedFileCount = checked(planStatus.DeletedFileCount + 1);
			}
		}
		catch (Exception e)
		{
			Log2.Error(LogMessages.Messages.Y(), e);
		}
	}
	
	private void OnDeleteProgress(object sender, FileDeletedArgs args)
	{
		if (GetStatus() != null)
		{
			int deletedFileCount = GetStatus().DeletedFileCount;
			int progress = 85;
			if (GetStatus().FilesToDeleteCount > 0)
			{
				// Deletion fills the 85–99 band of progress. Multiplying before dividing keeps
				// integer precision: 5 of 10 files gives 85 + 70 / 10 = 92.
				progress = checked(progress + 14 * deletedFileCount / GetStatus().FilesToDeleteCount);
			}
			else if (deletedFileCount > 0)
			{
				// With no known total, progress grows logarithmically: 10 deletions give 85 +
				// (int)ln(30) = 85 + 3 = 88.
				progress = checked(progress + (int)Math.Log(3 * deletedFileCount));
			}

			if (progress > 99)
			{
				progress = 99;
			}

			GetStatus().Progress = progress;
			GetStatus().Save();
		}
	}

	private void OnTransferFinished(object sender, EventArgs args)
	{
		// Only the job currently stored is cleared; a finish event from any other job is logged
		// and leaves the field untouched.
		if (retentionJob == sender)
		{
			retentionJob = null;
		}
		else
		{
			Log2.Warning(LogMessages.Messages.y());
		}
	}

	protected void WaitForTransfer()
	{
		// The job is copied to a local because OnTransferFinished may set the field to null while
		// this loop polls. CreateTransfer must have run first, or job is null.
		FileRetentionJob job = retentionJob;
		while (job.IsRunning())
		{
			if (InterruptReason != EngineInterruptedReason.None)
			{
				// Stop may be requested on every poll until the job reports it is no longer
				// running; the loop checks every 500 ms.
				job.Stop();
			}

			Thread.Sleep(500);
		}

		// Report entries are flushed only after the job has stopped running, so entries from its
		// last files are included.
		ErrorReporter.Flush();
	}

	protected EventLogEntryType GetEventLogType(BackupStatuses backupStatus)
	{
		switch (backupStatus)
		{
			case BackupStatuses.Success:
				return EventLogEntryType.Information;
			case BackupStatuses.Failed:
				return EventLogEntryType.Error;
			case BackupStatuses.WithErrors:
			case BackupStatuses.Warning:
				return EventLogEntryType.Warning;
		}

		// Any status other than the four handled values throws.
		throw new ArgumentException();
	}

	protected void AddFilesToReport(ExecutorBase executor)
	{
		string jobContent = SettingsFiles.CopyPlan(Plan, true);
		// The plan copy is always uploaded. The engine settings copy is uploaded only if one was
		// produced, and the UI settings only if the file exists.
		executor.UploadConfiguration(jobContent, LicenseLimits.A(Plan));
		string folderContent = SettingsFiles.CopyEngineSettings(new List<Guid>());
		if (folderContent != null)
		{
			executor.UploadConfiguration(folderContent, EngineSettings.FileName);
		}

		if (FileHelper.FileExists(EngineSettings.UISettings))
		{
			executor.UploadConfiguration(EngineSettings.UISettings, EngineSettings.UISettings);
		}
	}

	private void OnStatusTimer(object state)
	{
		try
		{
			// Uses the field directly rather than GetStatus, so a timer tick never performs the
			// paused-mode transition.
			status.Save();
		}
		catch (Exception ex)
		{
			// Exceptions are caught because an unhandled exception on a timer thread would end the
			// process; a failed save is retried on the next tick.
			Log2.Warning(ex.Message, ex);
		}
	}
	
	private void OnSyncProgress(object sender, ProgressArgs args)
	{
		// The switch to Preparing is saved once; later progress events only update the text and
		// percentage.
		if (GetStatus().Mode != ExecutionStatus.Preparing)
		{
			Log2.Info(LogMessages.Messages.Z());
			GetStatus().Save(ExecutionStatus.Preparing);
		}

		GetStatus().Description = args.GetText();
		GetStatus().Progress = args.GetPercent();
		GetStatus().Save();
		if (InterruptReason != EngineInterruptedReason.None)
		{
			// An interrupt that arrives during the sync is passed back through the event args to
			// cancel it.
			args.SetCancel(true);
		}
	}

	private static bool IsGlacierAccount(BaseConnection connection)
	{
		return connection is GlacierConnection;
	}

	private static bool IsRegularAccount(BaseConnection connection)
	{
		// Regular accounts are those neither file-system nor Glacier. These are the accounts whose
		// usage counts against the aD() cap in PrepareSync.
		return !(connection is FileSystemConnection) && !(connection is GlacierConnection);
	}
}
