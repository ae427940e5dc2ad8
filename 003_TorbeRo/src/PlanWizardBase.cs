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
	protected readonly WizardForm Wizard;

	protected readonly Welcome			WelcomePage = null;
	protected readonly Finish			FinishPage = null;

	protected SelectStorage				StoragePage;
	protected SGAccount					AccountPage;
	protected TorbeRo.Backup.Console.Wizard.CreateBackupPlan.Notification			NotificationPage;
	protected BackupBrowser				ExtraStep;
	protected Purge			PurgePage;
	
	protected DateTime GetDefaultStartTime()
	{
		DateTime t = DateTime.Now.AddHours(2);			
		t = new DateTime(t.Year, t.Month, t.Day, t.Hour, 0, 0);
		return t;
	}

	protected BaseConnection GetConnection()
	{
		if (StoragePage != null)
			return StoragePage.Connection;
		else if (!FeatureFlags.IsStorageSelectionEnabled())
		{	
			if (EngineSettings.Instance.Accounts.Count >0)
				return EngineSettings.Instance.Accounts[0];
		}
		return null;
	}

	protected void SetConnection(BaseConnection value)
	{
		if (value != null)
			StoragePage.Connection = value;
	}

	protected void AddStorageSteps() 
	{
		if (!FeatureFlags.IsStorageSelectionEnabled())
			return;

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
		if (GetConnection() != null)
			UpdatePurgeVisibility(GetConnection());
	}

	private void StoragePage_Changed(object sender, EventArgs e)
	{
		if (GetConnection() != null)
			UpdatePurgeVisibility(GetConnection());
	}

	protected virtual void UpdatePurgeVisibility(BaseConnection connection)
	{
		if (PurgePage != null)
			PurgePage.ShowStep = GetConnection().IsSupportDelete;
	}

	/// <summary>
	/// Plan associated with wizard
	/// </summary>
	public BasePlan GetPlan()
	{
		return CreatePlan();
	}

	public bool IsFinishChecked()
	{
		return FinishPage.Checked;
	}

	/// <summary>
	/// Constructor
	/// </summary>
	protected PlanWizardBase()
	{
		Wizard = new WizardForm();
		Wizard.ShowExitMessage = AppOptionsStore.GetOptions().ShowConfirmationMessage;
		Wizard.UseNavigation = FeatureFlags.HasNavigation();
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
		Stopwatch watch = Stopwatch.StartNew();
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
		if (!FeatureFlags.IsFreeEdition() && StoragePage != null && StoragePage.UseConnectionAsDefault)
		{
			AppOptionsStore.GetOptions().DefaultStorageAccount = StoragePage.Connection.ID;
			AppOptionsStore.SaveOptions();
		}

		this.SaveNotificationSettings();
	}
}
