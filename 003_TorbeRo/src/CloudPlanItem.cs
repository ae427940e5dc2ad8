using System;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Controls;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan;
using Properties = TorbeRo.Backup.Console.Properties;

/// <summary>
/// Controller of a restore plan's card.
/// </summary>
public partial class CloudPlanItem : PlanController
{
    public CloudPlanItem(BasePlan plan) : base(plan)
    {
    }

    public override void CreatePlanControl()
    {
        // The control is created only once. Later calls keep the existing control and its event
        // subscriptions.
        if (PlanControl == null)
        {
            PlanControl = new PlanControl();
            PlanControl.PlanContext = this;
            PlanControl.CopyStatus = ActivePlan.Status;
            PlanControl.PlanChanged += ShowHistoryTab;
            PlanControl.StatusChanged += ShowHistoryTabAndSelect;
            PlanControl.Disposed += UnsubscribePlanEvents;
        }
    }

    public override void DeletePlan(Form form)
    {
        // The default button is No (Button2), so pressing Enter alone does not delete the plan.
        if (DialogResult.Yes == MessageBox.Show(form, string.Format(Properties.Resources.strDeleteRestorePlan, ActivePlan.Name), form.Text,
            MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
        {
            // A failed delete is logged and its message shown to the user; the exception is not
            // rethrown.
            try
            {
                PlanManager.DeletePlan(ActivePlan);
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(Localization.StringTable.DeletePlanLogMessage(), ex);
                MessageBox.Show(form, ex.Message, Properties.Resources.strDeletePlan, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    /// <summary>
    /// Editing a restore plan opens the restore wizard on that same plan.
    /// </summary>
    public override void EditPlan(IWin32Window form)
    {
        OpenRestoreWizard(form);
    }

    /// <summary>
    /// The restore wizard on this plan (RestorePlanViewModel); in CloudPlanItem.Wizard.cs.
    /// </summary>
    partial void OpenRestoreWizard(IWin32Window form);
}
