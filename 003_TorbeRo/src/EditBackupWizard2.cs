/*
 * Reuses the backup plan wizard to edit an existing plan: after the base constructor takes the
 * plan, it swaps in edit-mode captions.
 */
using System;

using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Console.Wizard.CreateBackupPlan;
using Properties = TorbeRo.Backup.Console.Properties;


internal class EditBackupWizard2 : BackupPlanWizard
{
		public EditBackupWizard2(GarneVioPlan plan) : base(plan) {
			WizardControl.Text = Properties.Resources.strEditBackupPlanWizard;

			WelcomePage.Title = Properties.Resources.strEditBackupWelcomeTitle;
      WelcomePage.Description = Properties.Resources.strEditBackupWelcomeDescription;
      // Both pages start with the accounts the plan already uses, looked up from engine settings
      // by its stored connection IDs.
      StorageStep.Connection = EngineSettings.Instance.GetAccountByID(plan.SourceConnectionID);
      SelectDestination.Connection = EngineSettings.Instance.GetAccountByID(plan.ConnectionID);
			FinishPage.Title = Properties.Resources.strEditBackupFinishTitle;
		}
}
