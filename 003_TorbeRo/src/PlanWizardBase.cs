/*
 * Shared base for the plan wizards. It owns the wizard form with its welcome and finish pages,
 * offers optional account and storage steps, and holds slots for the purge and notification pages
 * that subclasses create. A subclass constructor builds its steps and adds them to Wizard in turn,
 * using AddStorageSteps or AddBrowserSteps for the storage part. A change of storage account runs
 * OnConnectionChanged and then UpdatePurgeVisibility, which subclasses extend. On finish,
 * OnWizardFinishing stores the default storage account when asked and copies the notification
 * page's mail settings into the global engine settings. Many protected members are other names for
 * these same fields and methods.
 */
using TorbeRo.Backup.Console.Wizard.Base;
using TorbeRo.Backup.Console.Wizard.Common;
using TorbeRo.Backup.Console.Wizard.CreateBackupPlan;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Wizard;

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

public class PlanWizardBase
{
	/// <summary>
	/// Created in the constructor; every step, including WelcomePage and FinishPage, is added to it
	/// by the subclass constructor.
	/// </summary>
	protected readonly WizardForm Wizard;

	protected readonly Welcome			WelcomePage = null;
	protected readonly Finish			FinishPage = null;

	/// <summary>
	/// Null unless AddStorageSteps or AddBrowserSteps ran with storage selection enabled.
	/// </summary>
	protected SelectStorage				StoragePage;
	/// <summary>
	/// Created only in the free edition, when no account exists yet.
	/// </summary>
	protected SGAccount					AccountPage;
	protected TorbeRo.Backup.Console.Wizard.CreateBackupPlan.Notification			NotificationPage;
	protected BackupBrowser				ExtraStep;
	protected Purge			PurgePage;
	
	protected DateTime GetDefaultStartTime()
	{
		// Two hours ahead, cut down to the whole hour: 13:47 gives 15:00, and 23:30 gives 01:00 on
		// the next day.
		DateTime t = DateTime.Now.AddHours(2);			
		t = new DateTime(t.Year, t.Month, t.Day, t.Hour, 0, 0);
		return t;
	}

	protected BaseConnection GetConnection()
	{
		// When a storage step exists, its selection wins. With storage selection turned off, the
		// first configured account is used. Otherwise, or when there are no accounts, the result
		// is null.
		if (StoragePage != null)
			return StoragePage.Connection;
		else if (!FeatureFlags.IsStorageSelectionEnabled())
		{	
			if (EngineSettings.Instance.Accounts.Count >0)
				return EngineSettings.Instance.Accounts[0];
		}
		return null;
	}

	protected virtual void SetConnection(BaseConnection value)
	{
		// Null values are ignored, as are wizards without a storage step.
		if (value != null && StoragePage != null)
			StoragePage.Connection = value;
	}

	protected void AddStorageSteps() 
	{
		// Nothing is added when storage selection is off, and GetConnection then falls back to the
		// first account.
		if (!FeatureFlags.IsStorageSelectionEnabled())
			return;

		// In the free edition with no accounts, an account step is added ahead of the storage step
		// so that an account can be created first.
		if (FeatureFlags.IsFreeEdition() && EngineSettings.Instance.Accounts.Count == 0)
		{
			AccountPage = new SGAccount();
			AccountPage.OnCompleted+=new EventHandler(OnAccountCompleted);
			AccountPage.Init += new StepEventHandler(AccountPage_Init);
			Wizard.Add(AccountPage);
		}

		StoragePage = new SelectStorage();
		StoragePage.AddStorageChanged(new EventHandler(StoragePage_Changed));
		StoragePage.Init += new StepEventHandler(StoragePage_Init);
		Wizard.Add(StoragePage);
	}

	private void AccountPage_Init(CancelEventArgs cancelArgs)
	{
		// Leaving the account step is cancelled and the step's Save runs instead; the OnCompleted
		// handler reloads the storage list and refreshes the buttons.
		cancelArgs.Cancel = true;
		AccountPage.Save();
	}

	protected virtual void OnAccountCompleted(object sender, EventArgs e)
	{
		StoragePage.LoadAccounts();
		Wizard.UpdateButton();
	}

	void StoragePage_Init(CancelEventArgs cancelArgs)
	{
		// Both this handler and the change handler skip the update when no connection is selected,
		// and UpdatePurgeVisibility relies on that.
		if (GetConnection() != null)
			OnConnectionChanged(GetConnection());
	}

	private void StoragePage_Changed(object sender, EventArgs e)
	{
		if (GetConnection() != null)
			OnConnectionChanged(GetConnection());
	}

	/// <summary>
	/// Called with the chosen storage account whenever it changes and when the storage page is left.
	/// </summary>
	protected virtual void OnConnectionChanged(BaseConnection connection)
	{
		UpdatePurgeVisibility(connection);
	}

	protected virtual void UpdatePurgeVisibility(BaseConnection connection)
	{
		// Reads GetConnection() instead of the argument; the purge step is shown only for storages
		// that support deletion.
		if (PurgePage != null)
			PurgePage.ShowStep = GetConnection().IsSupportDelete;
	}

	/// <summary>
	/// Plan associated with wizard
	/// </summary>
	protected virtual BasePlan GetPlan()
	{
		// Returns null here unless a subclass overrides CreatePlan.
		return CreatePlan();
	}

	public bool IsFinishChecked()
	{
		// Reflects the finish page's check box, which the database wizard labels as running the
		// backup now.
		return FinishPage.Checked;
	}

	/// <summary>
	/// Constructor
	/// </summary>
	protected PlanWizardBase()
	{
		Wizard = new WizardForm();
		// Exit confirmation follows the app options, and navigation follows the feature flags.
		Wizard.ShowExitMessage = AppOptionsStore.GetOptions().ShowConfirmationMessage;
		Wizard.UseNavigation = FeatureFlags.HasNavigation();
		// The welcome and finish pages are created here but added to the form by each subclass.
		WelcomePage = new Welcome();
		FinishPage = new Finish();
	}

	public DialogResult ShowWizard(IWin32Window parent)
	{
		return Wizard.Execute(parent);
	}

	protected virtual BasePlan CreatePlan()
	{
		return null;
	}

	protected void SaveNotificationSettings()
	{
		// Times the copy and the save, then logs the elapsed time.
		Stopwatch watch = Stopwatch.StartNew();
		// Copies each mail field from the page's settings object into the global settings before
		// saving them; the subclass must have set NotificationPage.
		EngineSettings.Instance.NotificationSettings.Email = NotificationPage.NotificationSettings.Email;
		EngineSettings.Instance.NotificationSettings.UserName = NotificationPage.NotificationSettings.UserName;
		EngineSettings.Instance.NotificationSettings.UseSMTPServer = NotificationPage.NotificationSettings.UseSMTPServer;
		EngineSettings.Instance.NotificationSettings.Server = NotificationPage.NotificationSettings.Server;
		EngineSettings.Instance.NotificationSettings.Port = NotificationPage.NotificationSettings.Port;
		EngineSettings.Instance.NotificationSettings.EmailFrom = NotificationPage.NotificationSettings.EmailFrom;
		EngineSettings.Instance.NotificationSettings.UseSSL = NotificationPage.NotificationSettings.UseSSL;
		EngineSettings.Instance.NotificationSettings.SMTPRequiresAuthentication = NotificationPage.NotificationSettings.SMTPRequiresAuthentication;
		EngineSettings.Instance.NotificationSettings.SMTPUser = NotificationPage.NotificationSettings.SMTPUser;
		EngineSettings.Instance.NotificationSettings.SMTPPassword = NotificationPage.NotificationSettings.SMTPPassword;
		EngineSettings.Save();

		watch.Stop();
		ErrorLogger.Write(Localization.StringTable.NotificationSaveTime(), watch.Elapsed);
	}

	protected virtual void OnWizardFinishing(CancelEventArgs cancelArgs)
	{
		// The chosen account becomes the default only outside the free edition and only when the
		// storage step's default option is ticked.
		if (!FeatureFlags.IsFreeEdition() && StoragePage != null && StoragePage.UseConnectionAsDefault)
		{
			AppOptionsStore.GetOptions().DefaultStorageAccount = StoragePage.Connection.ID;
			AppOptionsStore.SaveOptions();
		}

		// Runs on every finish, so the notification mail settings are always written back.
		this.SaveNotificationSettings();
	}

	// The names the wizards use for the members above.
	protected WizardForm wizardForm { get { return Wizard; } }
	protected WizardForm WizardControl { get { return Wizard; } }
	protected WizardForm m_wizard { get { return Wizard; } }
	protected WizardForm m_wizardForm { get { return Wizard; } }
	protected WizardForm _wizard { get { return Wizard; } }
	protected WizardForm WizardForm { get { return Wizard; } }
	protected WizardForm backupWizardControl1 { get { return Wizard; } }
	protected WizardForm wizardBase { get { return Wizard; } }
	protected WizardForm restoreWizardControl { get { return Wizard; } }
	protected Welcome welcomeStep { get { return WelcomePage; } }
	protected Welcome m_welcomeStep { get { return WelcomePage; } }
	protected Welcome _pageWelcome { get { return WelcomePage; } }
	protected Welcome WelcomeStep { get { return WelcomePage; } }
	protected Welcome welcomePage { get { return WelcomePage; } }
	protected Welcome introPage { get { return WelcomePage; } }
	protected Finish finishStep { get { return FinishPage; } }
	protected Finish m_finishStep { get { return FinishPage; } }
	protected Finish m_finishPage { get { return FinishPage; } }
	protected Finish _pageFinish { get { return FinishPage; } }
	protected Finish FinishStep { get { return FinishPage; } }
	protected Finish backupProcessPage { get { return FinishPage; } }
	protected SelectStorage selectBackupStorageStep { get { return StoragePage; } }
	protected SelectStorage SelectDestination { get { return StoragePage; } }
	protected SelectStorage m_profileStep { get { return StoragePage; } }
	protected SelectStorage _planWithConnectionPage { get { return StoragePage; } }
	protected SelectStorage selectDestinationStep { get { return StoragePage; } }
	protected SelectStorage backupAccountStep { get { return StoragePage; } }
	protected SelectStorage connectionSelectionStep { get { return StoragePage; } }
	/// <summary>
	/// The setters on these aliases replace the shared field, so a page assigned through any of
	/// these names is the one every other name returns.
	/// </summary>
	protected Purge purgeStep { get { return PurgePage; } set { PurgePage = value; } }
	protected Purge m_purgeStep { get { return PurgePage; } set { PurgePage = value; } }
	protected Purge _pagePurgeOptions { get { return PurgePage; } set { PurgePage = value; } }
	protected Purge PurgeStep { get { return PurgePage; } set { PurgePage = value; } }
	protected Purge purgePage { get { return PurgePage; } set { PurgePage = value; } }
	protected TorbeRo.Backup.Console.Wizard.CreateBackupPlan.Notification notificationStep { get { return NotificationPage; } set { NotificationPage = value; } }
	protected TorbeRo.Backup.Console.Wizard.CreateBackupPlan.Notification m_notificationStep { get { return NotificationPage; } set { NotificationPage = value; } }
	protected TorbeRo.Backup.Console.Wizard.CreateBackupPlan.Notification _pageNotification { get { return NotificationPage; } set { NotificationPage = value; } }
	protected TorbeRo.Backup.Console.Wizard.CreateBackupPlan.Notification NotificationStep { get { return NotificationPage; } set { NotificationPage = value; } }
	protected TorbeRo.Backup.Console.Wizard.CreateBackupPlan.Notification notificationPage { get { return NotificationPage; } set { NotificationPage = value; } }
	protected BackupBrowser browserBuilder { get { return ExtraStep; } set { ExtraStep = value; } }
	/// <summary>
	/// These forwarders call the shared methods unchanged, and every finish alias below runs the
	/// full OnWizardFinishing.
	/// </summary>
	protected void InitializeStorageStep() { AddStorageSteps(); }
	protected void AddProfileStep() { AddStorageSteps(); }
	protected void AddConnectionStep() { AddStorageSteps(); }
	protected void AddDestinationStep() { AddStorageSteps(); }
	protected void BackupAccountPage() { AddStorageSteps(); }
	protected void AddConnectionSelectionStep() { AddStorageSteps(); }
	protected BaseConnection Connection { get { return GetConnection(); } }
	protected BaseConnection CurrentProfile { get { return GetConnection(); } }
	protected BaseConnection SelectedConnection { get { return GetConnection(); } }
	protected BaseConnection GetSelectedConnection() { return GetConnection(); }
	protected DateTime GetCurrentTime() { return GetDefaultStartTime(); }
	protected DateTime GetDefaultScheduleTime() { return GetDefaultStartTime(); }
	protected BasePlan GetWizardPlan() { return GetPlan(); }
	protected void finishStep_WizardPaging(CancelEventArgs e) { OnWizardFinishing(e); }
	protected void m_finishStep_BeforeMoveNext(CancelEventArgs e) { OnWizardFinishing(e); }
	protected void PageFinish_NextPage(CancelEventArgs e) { OnWizardFinishing(e); }
	protected void OnFinishStepCommitting(CancelEventArgs e) { OnWizardFinishing(e); }
	protected void OnFinishStepCancel(CancelEventArgs e) { OnWizardFinishing(e); }
	protected void OnFinishStepLeave(CancelEventArgs e) { OnWizardFinishing(e); }
	protected void finishStep_StepValidating(CancelEventArgs e) { OnWizardFinishing(e); }

	// The restore wizard's storage step: the account whose backups are restored (one step serves every storage, so
	// manageContainerStep stays unset), and the hooks called when it is chosen or its list refreshed.
	protected SelectStorage manageBucketStep;
	protected WizardStep manageContainerStep;
	protected void AddBrowserSteps()
	{
		if (!FeatureFlags.IsStorageSelectionEnabled())
			return;
		// Also assigned to StoragePage, so GetConnection and SetConnection see this step.
		StoragePage = manageBucketStep = new SelectStorage();
		// A change of selection runs both hooks, while Init runs only OnConnectionSelected; each
		// is skipped when there is no connection.
		manageBucketStep.AddStorageChanged((s, e) => { if (GetConnection() != null) { OnConnectionSelected(GetConnection()); OnSelectionRefreshed(s, e); } });
		manageBucketStep.Init += e => { if (GetConnection() != null) OnConnectionSelected(GetConnection()); };
		Wizard.Add(manageBucketStep);
	}
	protected void AddConnection(BaseConnection value) { SetConnection(value); }
	/// <summary>
	/// Empty here; by default, OnSelectionRefreshed only refreshes the wizard buttons.
	/// </summary>
	protected virtual void OnConnectionSelected(BaseConnection connection) { }
	protected virtual void OnSelectionRefreshed(object sender, EventArgs e) { Wizard.UpdateButton(); }
}
