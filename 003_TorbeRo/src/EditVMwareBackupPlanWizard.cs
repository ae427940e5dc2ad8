using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan.VM;

internal class EditVMwareBackupPlanWizard:VMwareBackupWizard
{
    public EditVMwareBackupPlanWizard(BackupVirtualMachinesESXiPlan p):base(p)
    {
        // Reuses the backup wizard pages and only replaces the titles and descriptions for
        // editing.
        m_wizardForm.Text = Resources.strEditVMwareBackupPlan;
        m_welcomeStep.Title = Resources.strEditVMwareWizardTitle;
        m_welcomeStep.Description = Resources.strEditVMwareWizardDescription;
        // The storage page gets the stored account whose ID matches the plan's connection.
        m_profileStep.Connection = EngineSettings.Instance.GetAccountByID(p.ConnectionID);
        m_finishPage.Title = Resources.strEditBackupFinishTitle;
    }
}
