/*
 * Edit variant of the GarneVio wizard. After the base constructor has built and registered every
 * step, it swaps in edit texts and preselects the plan's saved source and target accounts.
 */
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan;

using TorbeRo.Backup.Console.Properties;

class EditGarneVioPlanWizard : GarneVioPlanWizard
{
	public EditGarneVioPlanWizard(Cloud2GarneVioPlan p) : base(p)
	{
		this.wizardForm.Text = Resources.strEditBackupPlanWizard;
		this.welcomeStep.Title = Resources.strEditBackupWelcomeTitle;
		this.welcomeStep.Description = Resources.strEditBackupWelcomeDescription;
		this.StorageStep.Connection = EngineSettings.Instance.GetAccountByID(p.SourceConnectionID);
		this.selectBackupStorageStep.Connection = EngineSettings.Instance.GetAccountByID(p.ConnectionID);
		this.finishStep.Title = Resources.strEditBackupFinishTitle;
	}
}
