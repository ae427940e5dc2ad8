/*
 * Reuses the system image plan wizard for an existing plan, changing only its captions and
 * preselecting the plan's stored connection.
 */
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan;

internal class EditBackupSystemImagePlanWizard : BackupSystemImagePlanWizard
{
    public EditBackupSystemImagePlanWizard(BackupSystemImagePlan plan) : base(plan)
    {
        _wizard.Text = Resources.strEditBackupSystemImagePlanWizard;
        _pageWelcome.Title = Resources.strEditBackupSystemImagePlanWelcomeTitle;
        _pageWelcome.Description = Resources.strEditBackupSystemImagePlanWelcomeDescription;
        // Looks up the account by the plan's stored connection ID so the connection step starts on
        // it.
        _planWithConnectionPage.Connection = EngineSettings.Instance.GetAccountByID(plan.ConnectionID);
        _pageFinish.Title = Resources.strEditBackupFinishTitle;
    }
}
