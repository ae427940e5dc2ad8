/*
 * Reuses the create wizard to edit an existing database backup plan: the same steps and loaded
 * values, with edit titles and the storage page preset to the plan's saved account.
 */
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan;

public class DatabasePlanDialog : CreateDatabasePlanWizard
{
	public DatabasePlanDialog(BackupDatabasePlan plan) : base(plan)
	{
		Wizard.Text = Resources.strEditBackupDatabasePlanWizard;

		WelcomePage.Title = Resources.strEditBackupDatabasePlanWelcomeTitle;
		WelcomePage.Description = Resources.strEditBackupDatabasePlanWelcomeDescription;

		StoragePage.Connection = EngineSettings.Instance.GetAccountByID(plan.ConnectionID);

		FinishPage.Title = Resources.strEditBackupFinishTitle;
	}
}
