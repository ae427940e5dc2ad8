/*
 * Reuses the PostgreSQL plan wizard to edit an existing plan. It replaces the window, welcome and
 * finish texts and, when destinations are selectable, preselects the plan's stored account as the
 * connection.
 */
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Console.Properties;

public class EditPostgreSqlPlanWizard : PostgreSqlPlanWizard
{
	public EditPostgreSqlPlanWizard(BackupPostgreSQLPlan plan) : base(plan)
	{
		WizardForm.Text = Resources.strEditBackupPostgreSQLPlanWizard;
		WelcomeStep.Title = Resources.strEditBackupPostgreSQLPlanWelcomeTitle;
		WelcomeStep.Description = Resources.strEditBackupPostgreSQLPlanWelcomeDescription;

		if (FeatureFlags.IsDestinationSelectable())
		{
			selectDestinationStep.Connection = EngineSettings.Instance.GetAccountByID(plan.ConnectionID);
		}

		FinishStep.Title = Resources.strEditBackupFinishTitle;
	}
}
