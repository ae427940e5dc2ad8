/*
 * Specializes the plan wizard for cloud-to-cloud GarneVio plans. It overrides the welcome, target
 * storage and mode hooks that Initialize calls, and reacts to target connection changes by hiding
 * the mode step or passing the connection to it and to the files step. When web services are off
 * no mode step is created, so this class's members check for a null ModeStep or return before
 * reading it.
 */
using System.ComponentModel;

using TorbeRo.Base;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;

using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Console.Wizard.CreateBackupPlan;

class GarneVioPlanWizard : BackupPlanWizard
{
	/// <summary>
	/// False with web services off or with a Glacier target. Checking the flag first keeps
	/// ModeStep, which is null in that case, from being read.
	/// </summary>
	protected bool IsModeSelectable
	{
		get
		{
			if (FeatureFlags.NoWebServices())
				return false;

			if (this.GetConnection() is GlacierConnection)
				return false;

			return this.ModeStep.IsSimpleMode;
		}
	}

	/// <summary>
	/// Uses the base's parameterless constructor, so Plan is set before Initialize calls the
	/// overrides below.
	/// </summary>
	public GarneVioPlanWizard(Cloud2GarneVioPlan p)
	{
		this.Plan = p;
		Initialize();
	}

	protected override void ConfigureWelcome()
	{
		this.wizardForm.Text = Resources.strCreateBackupPlanWizard;
		this.welcomeStep.Title = Resources.strBackupWelcomeTitle;
		this.welcomeStep.Description = Resources.strBackupWelcomeDescription;
		this.welcomeStep.Picture = Resources.cloud2garneVioWelcome;

		this.wizardForm.Step(this.welcomeStep);
	}

	protected override void ConfigureLocalStorage()
	{		
		this.selectBackupStorageStep.Description = Resources.strSelectTargetCloudStorageStepDescription;
		this.selectBackupStorageStep.ShowCheckBoxUseAsDefault = false;
		this.selectBackupStorageStep.HideAccount(CloudType.Google);
	}

	protected override void ConfigureModeStep()
	{
		if (FeatureFlags.NoWebServices())
			return;

		ModeStep = new BackupMode();
		ModeStep.IsGarneVio = true;
		ModeStep.IsSimpleMode = this.Plan.IsSimple;			
		ModeStep.CustomPath = this.Plan.CustomPath;
		ModeStep.WizardPaging += new System.EventHandler(OnModeChanged);
		this.wizardForm.Step(ModeStep);
	}

	protected override void OnConnectionChanged(BaseConnection connection)
	{
		// Null connections are ignored entirely, and a Glacier target hides the mode step and
		// returns early.
		if (connection == null) return;

		base.OnConnectionChanged(connection);

		if (this.ModeStep != null) 
		{
			if (connection is GlacierConnection)
			{				
				this.ModeStep.ShowStep = false;
				return;
			}

			this.ModeStep.ShowStep = true;
			this.ModeStep.SelectedConnection = connection;
		}

		if (this.FilesStep != null)
		{
			this.FilesStep.SetStorage(connection);
		}

	}

	protected override void UpdateOptionsStep(CancelEventArgs e)
	{			

		// Example: two connections of the same class give isSameStorage true, which turns off the
		// second to fourth and the sixth flags. Two FTP or two file system connections never count
		// as the same.
		bool isSameStorage = this.StorageStep.Connection.GetType() == this.GetConnection().GetType() && !(this.GetConnection() is FTPConnection) && !(this.GetConnection() is FileSystemConnection) ;

		this.OptionsStep.Configure(
			this.StorageStep.Connection,
			!this.IsModeSelectable && !isSameStorage, !isSameStorage, !isSameStorage, true,
			!isSameStorage
			);
		
	}

	/// <summary>
	/// Copies the mode only when a mode step exists, and does not set IsGarneVio.
	/// </summary>
	protected override void OnPurgeShown(object sender, System.EventArgs e)
	{
		if (this.ModeStep != null)
			this.purgeStep.IsSimpleMode = this.ModeStep.IsSimpleMode;
	}
}
