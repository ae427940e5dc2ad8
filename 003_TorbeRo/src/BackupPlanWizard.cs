/*
 * Builds and drives the multi-step form that edits a GarneVio backup plan. Initialize creates each
 * step, loads it from the matching Plan fields and registers it, while the virtual Configure hooks
 * let subclasses replace the welcome, target storage and mode steps. Paging handlers pass state
 * from step to step: the source connection goes to the item picker, and the target connection goes
 * to the mode, options and notification steps. The summary step's paging builds a text digest of
 * the steps, and its Next handler copies the step values back into Plan and activates it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorbeRo.Wizard;

using TorbeRo.Base;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Cloud.Connection;

using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Console.Wizard.Common;
using TorbeRo.Backup.Console.Wizard.GarneVio;
using TorbeRo.Backup.Console.Wizard.CreateBackupPlan;
using Schedule = TorbeRo.Backup.Console.Wizard.CreateBackupPlan.Schedule;

/// <summary>
/// Wizard for a cloud-to-garnevio plan. Steps are registered with the form in the order they
/// are shown, and the plan object is written only when the summary step pages forward.
/// </summary>
class BackupPlanWizard : PlanWizardBase
{
	protected SelectStorage StorageStep;
	/// <summary>
	/// Picks the items to back up from the source connection, and is refilled each time it pages
	/// in.
	/// </summary>
	GarneVioSource garneVioSource;

	PlanNameStep planNameStep;
	protected BackupMode ModeStep;
	protected FilesForBackup FilesStep;
	protected BackupOptionsStep OptionsStep;

	Schedule scheduleStep;
	PrePostActions prePostActiontsStep;

	Summary summaryStep;

	/// <summary>
	/// Set by the public constructor or by a subclass before Initialize runs, because Initialize
	/// reads it throughout.
	/// </summary>
	protected BaseGarneVioPlan Plan;

	/// <summary>
	/// Snapshot of Plan.Status.IsRunning, taken once in Initialize. It stays false when Status is
	/// null, and it pre-ticks the finish step's checkbox.
	/// </summary>
	bool isRunning;

	/// <summary>
	/// True only when the options step is shown and both encryption and file name encryption are
	/// on. Notification paging uses it to turn off detailed reports.
	/// </summary>
	private bool IsFilenameEncryptionUsed
	{
		get
		{
			if (!this.OptionsStep.ShowStep)
			{
				return false;
			}
			return this.OptionsStep.IsEncryptionEnabled() && this.OptionsStep.IsFilenameEncryptionEnabled();
		}
	}

	#region steps init

	/// <summary>
	/// Lets a subclass assign Plan itself and then call Initialize.
	/// </summary>
	protected BackupPlanWizard()
	{
	}

	/// <summary>
	/// The constructor takes a GarneVioPlan, while the derived wizard passes a
	/// Cloud2GarneVioPlan through the protected constructor before calling Initialize.
	/// </summary>
	public BackupPlanWizard(GarneVioPlan p)
	{
		this.Plan = p;
		Initialize();
	}

	protected override BasePlan GetPlan()
	{
		return this.Plan;
	}

	protected virtual void ConfigureWelcome()
	{
		this.wizardForm.Text = Resources.strCreateBackupPlanWizard;
		this.welcomeStep.Title = Resources.strBackupWelcomeTitle;
		this.welcomeStep.Description = Resources.strBackupWelcomeDescription;
		this.welcomeStep.Picture = Resources.garneVioWelcome;

		this.wizardForm.Step(this.welcomeStep);
	}

	/// <summary>
	/// Adjusts the target storage step after base.InitializeStorageStep. This version limits it to
	/// local accounts.
	/// </summary>
	protected virtual void ConfigureLocalStorage()
	{
		this.selectBackupStorageStep.Title = Resources.strSelectLocalStorageStepTitle;
		this.selectBackupStorageStep.Description = Resources.strSelectLocalStorageStepDescription;
		this.selectBackupStorageStep.ShowCheckBoxUseAsDefault = false;

		this.selectBackupStorageStep.ShowLocalAccountOnly();
	}

	/// <summary>
	/// Creates ModeStep from the plan's simple-mode flag and custom path. A subclass override may
	/// create a different step type or none at all.
	/// </summary>
	protected virtual void ConfigureModeStep()
	{
		ModeStep = new BackupModeStep();
		ModeStep.IsGarneVio = true;

		ModeStep.IsSimpleMode = this.Plan.IsSimple;
		ModeStep.CustomPath = this.Plan.CustomPath;
		// When the mode step pages in, it receives the current target connection.
		ModeStep.WizardPaging += new EventHandler(OnModeChanged);

		this.wizardForm.Step(ModeStep);
	}

	protected void Initialize()
	{
		if (this.Plan.Status != null)
		{
			isRunning = this.Plan.Status.IsRunning;
		}

		this.ConfigureWelcome();

		StorageStep = new SelectStorage();
		StorageStep.Description = Resources.strSelectCloudStorageStepDescription;
		StorageStep.ShowCheckBoxUseAsDefault = false;
		// Preselects the default storage account from the application options as the source.
		StorageStep.Connection = EngineSettings.Instance.GetAccountByID(AppOptionsStore.GetInstance().DefaultStorageAccount);
		StorageStep.HideAccount(CloudType.Google);
		StorageStep.HideAccount(CloudType.Rackspace);
		StorageStep.HideAccount(CloudType.AmazonS3);
		StorageStep.HideAccount(CloudType.Azure);
		this.wizardForm.Step(StorageStep);

		garneVioSource = new GarneVioSource();
		garneVioSource.SelectedItems = this.Plan.Items;
		garneVioSource.ExcludedItems = this.Plan.ExcludedItems;
		// Paging into the item picker copies the StorageStep connection into it and refills the
		// list, so changing the source account refreshes the items.
		garneVioSource.WizardPaging += new EventHandler(OnCloudStorageStepChanged);
		this.wizardForm.Step(garneVioSource);

		// ConfigureLocalStorage runs after the base call so that the override can adjust the step
		// the base set up.
		base.InitializeStorageStep();
		this.ConfigureLocalStorage();

		planNameStep = new PlanNameStep();
		planNameStep.AllowAwsImportExport = false;
		if (!string.IsNullOrEmpty(this.Plan.Name))
		{
			planNameStep.PlanName = this.Plan.Name;
		}
		planNameStep.SavePlanInCloud = this.Plan.SavePlanInCloud;
		this.wizardForm.Step(planNameStep);

		this.ConfigureModeStep();

		FilesStep = new FilesForBackup();
		FilesStep.ShowDontBackupSystemAndHidden = false;
		FilesStep.Filter = this.Plan.BackupFilter;
		FilesStep.SkipFolders = this.Plan.ExcludeFodlerList;
		FilesStep.BackupEmptyFolders = this.Plan.BackupEmptyFolders;
		FilesStep.BackupOnlyAfterUTC = this.Plan.BackupOnlyAfterUTC;
		FilesStep.BackupAfterDays = this.Plan.BackupOnlyModifiedDaysAgo;
		FilesStep.MaxFileSize = this.Plan.MaxFileSize;
		// Leaving the files step reconfigures the options step for the current connection and
		// mode.
		FilesStep.WizardNext += new StepEventHandler(UpdateOptionsStep);
		this.wizardForm.Step(FilesStep);

		OptionsStep = new BackupOptionsStep();
		OptionsStep.SetCompression(this.Plan.UseCompression);
		// The compression filter is loaded only when compression is on; otherwise the step keeps
		// its own filter.
		if (this.Plan.UseCompression)
		{
			OptionsStep.SetFilesFilter(this.Plan.CompressionFilter);
		}

		OptionsStep.SetEncryptionEnabled(this.Plan.UseEncryption);
		OptionsStep.SetEncryptionAlgorithm(this.Plan.EncryptionAlgorithm);
		OptionsStep.SetEncryptionKeySize(this.Plan.EncryptionKeySize);
		OptionsStep.SetEncryptionPassword(this.Plan.EncryptionPassword);

		OptionsStep.SetSseOptions(this.Plan.UseServerSideEncryption, this.Plan.SSEKMSKeyID);
		OptionsStep.SetFilenameEncryption(this.Plan.UseFileNameEncryption);
		OptionsStep.SetRrsEnabled(this.Plan.UseRRS);
		
		this.wizardForm.Step(OptionsStep);


		// The purge step gets the plan itself as its delete settings and writes them back through
		// SaveDeleteSettings on save.
		purgeStep = new Purge();
		purgeStep.DeleteSettings = this.Plan;
		purgeStep.WizardPaging += new EventHandler(OnPurgeShown);
		this.wizardForm.Step(purgeStep);

		scheduleStep = new Schedule();
		scheduleStep.ScheduleObject = this.Plan.Schedule;
		scheduleStep.ForceMissed = this.Plan.ForceMissedSchedule;
		scheduleStep.InstantBackupVisible = false;
		scheduleStep.WizardPaging += new EventHandler(scheduleStep_WizardPaging);
		this.wizardForm.Step(scheduleStep);

		// Created even when the feature flag keeps it off the form, because the summary and save
		// code read its ShowStep and SummaryText.
		prePostActiontsStep = new PrePostActions();
		prePostActiontsStep.WizardPaging += new EventHandler(prePostActiontsStep_WizardPaging);

		if (FeatureFlags.AllowActionBeforeAfterBackup())
			this.wizardForm.Step(prePostActiontsStep);

		notificationStep = new Notification();
		// Gives the step a clone of the global notification settings, not the instance
		// EngineSettings holds.
		notificationStep.NotificationSettings = (GlobalNotificationSettings)EngineSettings.Instance.NotificationSettings.Clone();
		notificationStep.NotificationObject = this.Plan.Notification;
		notificationStep.WindowsEventLogNotificationSettings = this.Plan.WindowsEventLogNotification;
		notificationStep.WizardPaging += new EventHandler(notificationStep_WizardPaging);
		this.wizardForm.Step(notificationStep);

		summaryStep = new Summary();
		// The two handlers share a name but differ in signature: paging builds the summary text,
		// and Next saves the plan.
		summaryStep.WizardPaging += new EventHandler(summaryStep_WizardPaging);
		summaryStep.WizardNext += new StepEventHandler(summaryStep_WizardPaging);
		this.wizardForm.Step(summaryStep);

		finishStep.Title = Resources.strBackupFinishTitle;
		finishStep.Description = string.Empty;
		finishStep.CheckBoxText = Resources.strRunBackupNow;
		finishStep.WizardPaging += new EventHandler(finishStep_WizardPaging);
		finishStep.WizardNext += new StepEventHandler(finishStep_WizardPaging);
		this.wizardForm.Step(finishStep);
	}
	#endregion

	/// <summary>
	/// The second and fourth flags are on only in advanced mode, and the rest are always on. This
	/// runs on Next from the files step.
	/// </summary>
	protected virtual void UpdateOptionsStep(CancelEventArgs e)
	{
		this.OptionsStep.Configure(this.GetConnection(), !this.ModeStep.IsSimpleMode, true, !this.ModeStep.IsSimpleMode, true, true);
	}

	private void OnCloudStorageStepChanged(object sender, EventArgs e)
	{
		this.garneVioSource.CloudConnection = this.StorageStep.Connection;
		this.garneVioSource.Fill();
	}

	protected void OnModeChanged(object sender, EventArgs e)
	{	
		this.ModeStep.SelectedConnection = this.GetConnection();
	}

	protected virtual void OnPurgeShown(object sender, EventArgs e)
	{
		// Copies the current mode and marks the step as GarneVio each time it is shown.
		this.purgeStep.IsSimpleMode = this.ModeStep.IsSimpleMode;
		this.purgeStep.IsGarneVio = true;
	}

	void scheduleStep_WizardPaging(object sender, EventArgs e)
	{
		this.scheduleStep.InstantBackupVisible = false;
		
	}

	void prePostActiontsStep_WizardPaging(object sender, EventArgs e)
	{
		this.prePostActiontsStep.Actions = this.Plan.Actions;
		// Actions are reloaded from Plan on each paging. The step is disabled when the schedule's
		// RecurType is AfterBackup.
		this.prePostActiontsStep.Enabled = !(this.scheduleStep.ScheduleObject.RecurType == TorbeRo.Base.Schedule.RecurType.AfterBackup);
	}

	void notificationStep_WizardPaging(object sender, EventArgs e)
	{
		// With no connection the detailed-report setting keeps its last value. Otherwise it
		// requires no file name encryption and a connection that supports signed URLs.
		if (this.GetConnection() != null)
		{
			this.notificationStep.IsGenerateDetailedReportEnabled = !this.IsFilenameEncryptionUsed && this.GetConnection().IsSupportSignedUrl;
		}
	}

	void summaryStep_WizardPaging(object sender, EventArgs e)
	{
		System.Text.StringBuilder builder = new System.Text.StringBuilder();

		builder.AppendLine(this.planNameStep.SummaryText);
		builder.AppendLine();

		builder.AppendLine(this.ModeStep.SummaryText);
		builder.AppendFormat(Resources.strLocalStorageSummaryText, this.GetConnection().DisplayName);
		builder.AppendLine();
		builder.AppendLine();

		// The source storage line is left out when web services are off.
		if (!FeatureFlags.NoWebServices() && this.GetConnection() != null)
		{
			builder.AppendFormat(Resources.strCloudStorageSummaryText, this.StorageStep.Connection.DisplayName);
			builder.AppendLine();
		}

		builder.AppendFormat(Resources.strBackupSources, BackupPlanController.FormatPlanItems(this.garneVioSource.SelectedItems));
		builder.AppendLine();

		// Excluded items are listed only when there is at least one.
		if (this.garneVioSource.ExcludedItems != null && this.garneVioSource.ExcludedItems.Count > 0)
		{
			builder.AppendFormat(Resources.strBackupSourcesExcluded, BackupPlanController.FormatPlanItems(this.garneVioSource.ExcludedItems));
			builder.AppendLine();
		}

		builder.AppendLine(FilesStep.SummaryText);
		builder.AppendLine(this.OptionsStep.SummaryText);
		builder.AppendLine(this.purgeStep.SummaryText);
		builder.AppendLine(this.scheduleStep.SummaryText);
		// The actions text is appended without a trailing newline, and only when the step is shown
		// and has text.
		if (this.prePostActiontsStep.ShowStep && !string.IsNullOrEmpty(this.prePostActiontsStep.SummaryText))
		{
			builder.Append(this.prePostActiontsStep.SummaryText);
		}
		builder.AppendLine(this.notificationStep.SummaryText);

		this.summaryStep.SummaryText = builder.ToString();
	}

	private void summaryStep_WizardPaging(CancelEventArgs e)
	{
		// Throws before any Plan field is written, so a refused save leaves the plan unchanged.
		if (!TorbeRo.Backup.Product.Resources.AllowBackupPlanEdit)
			throw new Exception(string.Format(
				Resources.errorBackupIsNowAllowed,
				TorbeRo.Backup.Product.Resources.ProductPublisher,
				EngineSettings.SupportEmail));

		this.Plan.Name = this.planNameStep.PlanName;			
		this.Plan.SavePlanInCloud = this.planNameStep.SavePlanInCloud;

		// Source is the account chosen on StorageStep; the target comes from the base storage
		// step.
		this.Plan.SourceConnectionID = this.StorageStep.Connection.ID;
		this.Plan.ConnectionID = this.GetConnection().ID;
		this.Plan.IsSimple = this.ModeStep.IsSimpleMode;
		this.Plan.CustomPath = this.ModeStep.CustomPath;

		this.Plan.Items = this.garneVioSource.SelectedItems;
		this.Plan.ExcludedItems = this.garneVioSource.ExcludedItems;
		this.Plan.BackupFilter = this.FilesStep.Filter;
		this.Plan.ExcludeFodlerList = this.FilesStep.SkipFolders;
		this.Plan.BackupEmptyFolders = this.FilesStep.BackupEmptyFolders;
		this.Plan.BackupOnlyAfterUTC = this.FilesStep.BackupOnlyAfterUTC;
		this.Plan.BackupOnlyModifiedDaysAgo = this.FilesStep.BackupAfterDays;
		this.Plan.MaxFileSize = this.FilesStep.MaxFileSize;


		// With the options step hidden, only compression and encryption are switched off. RRS,
		// server-side and file name encryption keep their previous plan values.
		if (!this.OptionsStep.ShowStep)
		{
			this.Plan.UseCompression = false;
			this.Plan.UseEncryption = false;
		}
		else
		{
			this.Plan.UseCompression = this.OptionsStep.IsCompressionEnabled();
			this.Plan.CompressionFilter = this.OptionsStep.GetFilesFilter();
			this.Plan.UseEncryption = this.OptionsStep.IsEncryptionEnabled();
			// Algorithm, key size and password are overwritten only when encryption is on, so
			// turning encryption off keeps the old values in the plan.
			if (this.Plan.UseEncryption)
			{
				this.Plan.EncryptionAlgorithm = this.OptionsStep.GetEncryptionAlgorithm();
				this.Plan.EncryptionKeySize = this.OptionsStep.GetEncryptionKeySize();
				this.Plan.EncryptionPassword = this.OptionsStep.GetEncryptionPassword();
			}
			this.Plan.UseRRS = this.OptionsStep.IsRrsEnabled();
			this.Plan.UseServerSideEncryption = this.OptionsStep.IsSseEnabled();
			this.Plan.SSEKMSKeyID = this.OptionsStep.GetSseKmsKeyId();

			this.Plan.UseFileNameEncryption = this.OptionsStep.IsFilenameEncryptionEnabled();
		}

		// The plan's existing actions stay unless the step is shown.
		if (this.prePostActiontsStep.ShowStep)
		{
			this.Plan.Actions = this.prePostActiontsStep.Actions;
		}

		this.Plan.Notification = this.notificationStep.NotificationObject;
		this.Plan.WindowsEventLogNotification = this.notificationStep.WindowsEventLogNotificationSettings;
		this.purgeStep.SaveDeleteSettings(this.Plan);


		this.Plan.Schedule = this.scheduleStep.ScheduleObject;
		this.Plan.ForceMissedSchedule = this.scheduleStep.ForceMissed;

		// Activation comes last, after every field, including delete settings and schedule, has
		// been copied.
		PlanManager.ActivatePlan(this.Plan);
	}

	void finishStep_WizardPaging(object sender, EventArgs e)
	{
		// Example: a plan that was running when the wizard opened, or any plan scheduled
		// AfterBackup, gets the run-now box ticked.
		this.finishStep.Checked = isRunning || this.Plan.Schedule.RecurType == TorbeRo.Base.Schedule.RecurType.AfterBackup;
	}
}
