/*
 * Turns the Hyper-V plan wizard into its edit form. The base constructor builds every step first,
 * then these assignments overwrite its create-mode titles and preselect the plan's saved account.
 */
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan.VM;

internal class EditHyperVBackupWizard : HyperVBackupWizard
{
    public EditHyperVBackupWizard(BackupVirtualMachinesHyperVPlan plan)
        : base(plan)
    {
        m_wizard.Text = Resources.strEditHyperVBackupPlan;
        m_welcomeStep.Title = Resources.strEditHyperVWizardTitle;
        m_welcomeStep.Description = Resources.strEditHyperVWizardDescription;
        m_profileStep.Connection = EngineSettings.Instance.GetAccountByID(plan.ConnectionID);
        m_finishStep.Title = Resources.strEditBackupFinishTitle;
    }
}
