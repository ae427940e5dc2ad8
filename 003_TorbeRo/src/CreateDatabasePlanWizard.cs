/*
 * Drives the wizard that creates a database backup plan. The constructor builds and adds each step
 * in turn and, when the passed plan already has a name, fills the steps from it. Step events keep
 * related steps in step: the chosen server is passed to the database step, and only the schedule
 * step that matches the chosen recurrence is shown. When the summary step raises Init, every
 * step's values are written back into the same plan object, which is then saved through the plan
 * manager. A plan with an empty name is treated as new throughout.
 */
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Console.Wizard.BackupDatabase;
using TorbeRo.Backup.Console.Wizard.CreateBackupPlan;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Wizard;

using System;
using System.ComponentModel;
using System.Text;

public class CreateDatabasePlanWizard : PlanWizardBase
{
	private readonly PlanNameStep			_oNameStep;
	private readonly DatabaseInstanceStep	_oInstanceNameStep;
	private readonly SelectDatabase			_oDatabaseStep;
	private readonly BackupOptionsStep	_oEncryptionAndCompression;
	private readonly ScheduleOptions _oScheduleOptions;
	/// <summary>
	/// Holds the ScheduleSimple step, which is shown when simple recurrence is chosen;
	/// _oScheduleAdvancedEx holds the ScheduleAdvanced step.
	/// </summary>
	private readonly ScheduleSimple         _oScheduleAdvanced;
	private readonly ScheduleAdvanced       _oScheduleAdvancedEx;
	private readonly PrePostActions			_oActions;
	private readonly Summary		_oSummaryStep;
	/// <summary>
	/// The plan being created or edited. The constructor reads from it, OnSummaryNextClicked writes
	/// into it, and CreatePlan returns this same instance.
	/// </summary>
	private readonly BackupDatabasePlan		_oPlan;

	public CreateDatabasePlanWizard(BackupDatabasePlan plan) : base()
	{
		_oPlan = plan;
        
		// The next whole hour at least two hours from now; for example, 13:47 gives 15:00. It
		// becomes the one-time date of a new plan and the default start of the simple schedule
		// step.
		DateTime t = GetDefaultStartTime();

		// An empty name marks a new plan, so only new plans get the default one-time date; an
		// edited plan keeps its saved one.
		if (string.IsNullOrEmpty(_oPlan.Name))
			_oPlan.Schedule.OnceDate = t;
		
		// Setup Form
		Wizard.Text = Resources.strCreateBackupDatabasePlan;

		// Setup Welcome step
		WelcomePage.Title = Resources.strBackupDatabaseWizardTitle;
		WelcomePage.Description = Resources.strBackupDatabaseWizardDescription;
		WelcomePage.Picture = Resources.BackupSqlWelcome;
		Wizard.Add(WelcomePage);

		// Adds the account and storage steps only when storage selection is enabled, so
		// StoragePage may stay null.
		AddStorageSteps();

		_oNameStep = new PlanNameStep();
		_oNameStep.PlanNameFormatString = Resources.strBackupDatabasePlanName;
		_oNameStep.AllowAwsImportExport = false;
		_oNameStep.SavePlanInCloud = _oPlan.SavePlanInCloud;
		if (!String.IsNullOrEmpty(_oPlan.Name))
			_oNameStep.PlanName = _oPlan.Name;
		Wizard.Add(_oNameStep);

		_oInstanceNameStep = new DatabaseInstanceStep();
		_oInstanceNameStep.CanGoBack = false;
		if (!string.IsNullOrEmpty(_oPlan.Name))
		{
			// Rebuilds the plan's saved server and login into credentials, so an edited plan
			// reopens with its instance and authentication filled in.
			var credentials = new ConnectionCredentials(_oPlan.InstanceName);
			credentials.IsWindowsAuthentication = _oPlan.WindowsAuthentication;
			credentials.Login = _oPlan.UserName;
			credentials.Password = _oPlan.Password;
			_oInstanceNameStep.InstanceName = credentials;
		}
		// When the instance step raises Init, its credentials are handed to the database step, so
		// that step uses the server chosen here.
		_oInstanceNameStep.Init +=new StepEventHandler(_oInstanceNameStep_Init);
		Wizard.Add(_oInstanceNameStep);

		_oDatabaseStep = new SelectDatabase();
		if (!string.IsNullOrEmpty(_oPlan.Name))
		{
			_oDatabaseStep.DatabaseSelectionType = _oPlan.DatabaseSelectionType;
			_oDatabaseStep.Databases = _oPlan.Databases;
		}
		Wizard.Add(_oDatabaseStep);

		_oEncryptionAndCompression = new BackupOptionsStep();
		_oEncryptionAndCompression.SetCompression(_oPlan.UseCompression);
		_oEncryptionAndCompression.SetEncryptionEnabled(_oPlan.UseEncryption);
		// The algorithm, key size and password are pushed to the step only for a plan that already
		// uses encryption.
		if (_oPlan.UseEncryption)
		{
			_oEncryptionAndCompression.SetEncryptionAlgorithm(_oPlan.EncryptionAlgorithm);
			_oEncryptionAndCompression.SetEncryptionKeySize(_oPlan.EncryptionKeySize);
			_oEncryptionAndCompression.SetEncryptionPassword(_oPlan.EncryptionPassword);
		}
		_oEncryptionAndCompression.SetRrsEnabled(_oPlan.UseRRS);
		_oEncryptionAndCompression.SetSseOptions(_oPlan.UseServerSideEncryption, _oPlan.SSEKMSKeyID);
		Wizard.Add(_oEncryptionAndCompression);

		PurgePage = new PurgeOptionsStep();
		PurgePage.ShowDeleteFilesOption = false; //hide the delete files settings
		PurgePage.ShowDelayPurge = false; //hide the delay settings
		// The plan itself is handed over as the purge settings; SaveDeleteSettings writes the
		// page's choices back into it when the plan is committed.
		PurgePage.DeleteSettings = _oPlan;
		Wizard.Add(PurgePage);

		_oScheduleOptions = new ScheduleOptions();
		_oScheduleOptions.ScheduleObject = _oPlan.Schedule;
		// A disabled schedule, or one with RecurType.Unknown, leaves both recurring options unset.
		// The summary and the commit code treat that as a one-time full backup.
		if (_oPlan.Schedule.Enabled && _oPlan.Schedule.RecurType != TorbeRo.Base.Schedule.RecurType.Unknown)
		{
			// Open advanced scheduling if and only if it has been set up before
			if (_oPlan.IsSimpleSchedule) _oScheduleOptions.IsSimpleRecurring = true;
			else _oScheduleOptions.IsAdvancedRecurring = true;
		}
		_oScheduleOptions.ForceMissed = _oPlan.ForceMissedSchedule;
		// Both a change of selection and each showing of the page update which schedule step is
		// visible, so the preselection made above also takes effect.
		_oScheduleOptions.OnIsRecurringSelected += new EventHandler(_oScheduleOptions_OnIsRecurringSelected);
		_oScheduleOptions.Shown += new EventHandler(_oScheduleOptions_Shown);
		Wizard.Add(_oScheduleOptions);

		_oScheduleAdvanced = new ScheduleSimple();
		_oScheduleAdvanced.DefaultStartTime = t;
		if (!string.IsNullOrEmpty(_oPlan.Name))
		{
			// Only the step that matches the saved mode receives the plan's full, differential and
			// log schedules; the other step is not given them.
			if (_oPlan.IsSimpleSchedule)
				_oScheduleAdvanced.SetScheduleSettings(_oPlan.Schedule, _oPlan.ScheduleDiff, _oPlan.ScheduleTLog);
		}
		Wizard.Add(_oScheduleAdvanced);

		_oScheduleAdvancedEx = new ScheduleAdvanced();
		if (!string.IsNullOrEmpty(_oPlan.Name))
		{
			if (!_oPlan.IsSimpleSchedule)
				_oScheduleAdvancedEx.SetScheduleSettings(_oPlan.Schedule, _oPlan.ScheduleDiff, _oPlan.ScheduleTLog);
		}
		Wizard.Add(_oScheduleAdvancedEx);

		_oActions = new PrePostActions();
		_oActions.Actions = _oPlan.Actions;
		Wizard.Add(_oActions);

		NotificationPage = new DatabaseBackupNotificationStep();
		// A clone of the global settings, so edits on this page leave EngineSettings untouched
		// until SaveNotificationSettings copies selected fields back when the wizard finishes.
		NotificationPage.NotificationSettings = (GlobalNotificationSettings)EngineSettings.Instance.NotificationSettings.Clone();
		NotificationPage.NotificationObject = _oPlan.Notification;
		NotificationPage.IsGenerateDetailedReportVisible = false;
		NotificationPage.WindowsEventLogNotificationSettings = _oPlan.WindowsEventLogNotification;
		Wizard.Add(NotificationPage);

		_oSummaryStep = new Summary();
		// The summary text is rebuilt on every showing, and the step's Init runs
		// OnSummaryNextClicked, which commits the plan.
		_oSummaryStep.Shown += new EventHandler(OnSummaryShown);
		_oSummaryStep.Init += new StepEventHandler(OnSummaryNextClicked);
		Wizard.Add(_oSummaryStep);

		FinishPage.Title = Resources.strBackupFinishTitle;
		FinishPage.Description = string.Empty;
		FinishPage.CheckBoxText = Resources.strRunBackupNow;
		// On finish, the base class stores the default storage choice and the notification mail
		// settings.
		FinishPage.Init+=new StepEventHandler(OnWizardFinishing);
		Wizard.Add(FinishPage);
	}
    
	protected override BasePlan CreatePlan()
	{
		// Returns the plan passed to the constructor, so the base class's GetPlan yields it.
		return _oPlan;
	}

	void _oInstanceNameStep_Init(CancelEventArgs cancelArgs)
	{
		_oDatabaseStep.SQLInstance = _oInstanceNameStep.InstanceName;
	}

	protected override void UpdatePurgeVisibility(BaseConnection connection)
	{
		base.UpdatePurgeVisibility(connection);
		// After the base class updates the purge step, the options step is reconfigured for the
		// same connection.
		_oEncryptionAndCompression.Configure(connection, true, false, true, true, true);
	}

	private void _oScheduleOptions_Shown(object sender, EventArgs e)
	{
		_oScheduleOptions_OnIsRecurringSelected(sender, e);
	}
    
	private void _oScheduleOptions_OnIsRecurringSelected(object obj, EventArgs e)
	{
		// Each schedule step is shown only when its recurring option is selected. With neither
		// selected, both are hidden and the one-time schedule from the options page applies.
		_oScheduleAdvanced.ShowStep = _oScheduleOptions.IsSimpleRecurring;
		_oScheduleAdvancedEx.ShowStep = _oScheduleOptions.IsAdvancedRecurring;
	}

	private void OnSummaryShown(object obj, EventArgs e)
	{
		// Sections are separated by blank lines, and the storage line is included only when the
		// storage step exists.
		StringBuilder sb = new StringBuilder();
		sb.AppendLine(_oNameStep.SummaryText);
		sb.AppendLine();

		if (StoragePage != null)
			sb.AppendLine(StoragePage.SummaryText);

		sb.AppendLine(_oInstanceNameStep.SummaryText);
		sb.AppendLine(_oDatabaseStep.SummaryText);
		sb.AppendLine();
		sb.AppendLine(_oEncryptionAndCompression.SummaryText);
		sb.AppendLine(PurgePage.SummaryText);
		sb.AppendLine();
		
		sb.AppendLine(Resources.strSummaryScheduleBackupDatabase);
		if (_oScheduleOptions.IsSimpleRecurring)
		{
			sb.AppendLine(_oScheduleAdvanced.SummaryText);
		}
		else if (_oScheduleOptions.IsAdvancedRecurring)
		{
			sb.AppendLine(_oScheduleAdvancedEx.SummaryText);
		}
		else
		{
			// With no recurring option chosen, the options page's schedule object is formatted
			// into the full-backup text.
			sb.AppendLine(Localization.StringTable.Tab() + string.Format(Resources.strSummaryRunFullBackup, _oScheduleOptions.ScheduleObject));
		}
		
		if (_oActions.ShowStep && !String.IsNullOrEmpty(_oActions.SummaryText))
			sb.Append(_oActions.SummaryText);

		sb.AppendLine(NotificationPage.SummaryText);
		_oSummaryStep.SummaryText = sb.ToString();
	}

	private void OnSummaryNextClicked(CancelEventArgs cancelArgs)
	{
		// When plan editing is not allowed for the product, an exception stops the commit before
		// any field of the plan is changed.
		if (!TorbeRo.Backup.Product.Resources.AllowBackupPlanEdit)
			throw new Exception(String.Format(Resources.errorBackupIsNowAllowed, TorbeRo.Backup.Product.Resources.ProductPublisher, EngineSettings.SupportEmail));

		// GetConnection() returns the storage step's account, or the first account when storage
		// selection is off.
		_oPlan.ConnectionID = GetConnection().ID;

		_oPlan.Name = _oNameStep.PlanName;
		_oPlan.SavePlanInCloud = _oNameStep.SavePlanInCloud;

		// The server, authentication mode and login are flattened back into the plan's own fields,
		// mirroring how the constructor rebuilt them.
		_oPlan.InstanceName =  _oInstanceNameStep.InstanceName.Server;
		_oPlan.WindowsAuthentication = _oInstanceNameStep.InstanceName.IsWindowsAuthentication;
		_oPlan.UserName = _oInstanceNameStep.InstanceName.Login;
		_oPlan.Password = _oInstanceNameStep.InstanceName.Password;

		_oPlan.DatabaseSelectionType = _oDatabaseStep.DatabaseSelectionType;
		_oPlan.Databases = _oDatabaseStep.Databases;
		// When the options step is hidden, compression, encryption and RRS are all stored as off.
		if (!_oEncryptionAndCompression.ShowStep)
		{
			_oPlan.UseCompression = false;
			_oPlan.UseEncryption = false;
			_oPlan.UseRRS = false;
		}
		else
		{
			_oPlan.UseCompression = _oEncryptionAndCompression.IsCompressionEnabled();
			_oPlan.UseEncryption = _oEncryptionAndCompression.IsEncryptionEnabled();
			// Encryption details are read only when encryption is on, so turning it off leaves the
			// earlier algorithm, key size and password in the plan.
			if (_oPlan.UseEncryption)
			{
				_oPlan.EncryptionAlgorithm = _oEncryptionAndCompression.GetEncryptionAlgorithm();
				_oPlan.EncryptionKeySize = _oEncryptionAndCompression.GetEncryptionKeySize();
				_oPlan.EncryptionPassword = _oEncryptionAndCompression.GetEncryptionPassword();
			}
			_oPlan.UseRRS = _oEncryptionAndCompression.IsRrsEnabled();
			_oPlan.UseServerSideEncryption = _oEncryptionAndCompression.IsSseEnabled();
			_oPlan.SSEKMSKeyID = _oEncryptionAndCompression.GetSseKmsKeyId();
		}

		PurgePage.SaveDeleteSettings((IBackupPlan)_oPlan);

		// In either recurring mode, all three schedules come from the chosen step, and the options
		// page's stop-after value is copied onto each of them.
		if (_oScheduleOptions.IsSimpleRecurring)
		{
			_oPlan.Schedule = _oScheduleAdvanced.Schedule;
			_oPlan.ScheduleDiff = _oScheduleAdvanced.ScheduleDiff;
			_oPlan.ScheduleTLog = _oScheduleAdvanced.ScheduleTLog;
			
			_oPlan.Schedule.StopAfter = _oScheduleOptions.ScheduleObject.StopAfter;
			_oPlan.ScheduleDiff.StopAfter = _oScheduleOptions.ScheduleObject.StopAfter;
			_oPlan.ScheduleTLog.StopAfter = _oScheduleOptions.ScheduleObject.StopAfter;
		}
		else if (_oScheduleOptions.IsAdvancedRecurring)
		{
			_oPlan.Schedule = _oScheduleAdvancedEx.Schedule;
			_oPlan.ScheduleDiff = _oScheduleAdvancedEx.ScheduleDiff;
			_oPlan.ScheduleTLog = _oScheduleAdvancedEx.ScheduleTLog;

			_oPlan.Schedule.StopAfter = _oScheduleOptions.ScheduleObject.StopAfter;
			_oPlan.ScheduleDiff.StopAfter = _oScheduleOptions.ScheduleObject.StopAfter;
			_oPlan.ScheduleTLog.StopAfter = _oScheduleOptions.ScheduleObject.StopAfter;
		}
		else
		{
			// One-time mode: the options page's schedule becomes the full schedule, and the
			// differential and log schedules are switched off.
			_oPlan.Schedule = _oScheduleOptions.ScheduleObject;
			_oPlan.ScheduleDiff.Enabled = false;
			_oPlan.ScheduleTLog.Enabled = false;
		}
		// Stored so the constructor reopens the matching schedule step next time; the value is
		// false for both advanced and one-time plans.
		_oPlan.IsSimpleSchedule = _oScheduleOptions.IsSimpleRecurring;
		_oPlan.ForceMissedSchedule = _oScheduleOptions.ForceMissed;
		
		// When the actions step is hidden, the plan keeps its earlier actions.
		if (_oActions.ShowStep)
			_oPlan.Actions = _oActions.Actions;

		_oPlan.Notification = NotificationPage.NotificationObject;
		_oPlan.WindowsEventLogNotification = NotificationPage.WindowsEventLogNotificationSettings;
		
		// Saves the plan and then the instance step's options, only after every field above has
		// been copied.
		PlanManager.UpdatePlan(_oPlan);
		_oInstanceNameStep.SaveOptions();
	}
}
