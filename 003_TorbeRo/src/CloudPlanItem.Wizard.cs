using System.Windows.Forms;
using TorbeRo.Backup.Engine.Plan;

public partial class CloudPlanItem
{
    partial void OpenRestoreWizard(IWin32Window form)
    {
        // The cast requires the active plan to be a BaseRestorePlan; any other plan type throws
        // InvalidCastException here.
        var wizard = new RestorePlanViewModel(new BackupContext(ActivePlan.GetActualConnection(), null, false), (BaseRestorePlan)ActivePlan);
        wizard.ShowWizard(form);
    }
}
