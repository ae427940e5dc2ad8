using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TorbeRo.Base.Schedule;
using TorbeRo.Backup.Console.Controls;
using TorbeRo.Backup.Console.Dialogs;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Status;
using TorbeRo.Backup.Engine.Plan.Exchange;
using TorbeRo.Backup.Engine.Plan.VM;
using Properties = TorbeRo.Backup.Console.Properties;

/// <summary>
/// Controller for backup plans: picks the edit wizard by plan type and holds simulation state until
/// the overview panel exists.
/// </summary>
public class BackupPlanController : PlanController
{
    private bool simulate;
    private int simulateStatus;
    private TimeSpan simulateTimeLeft = TimeSpan.Zero;

    public BackupPlanController(BasePlan plan) : base(plan)
    {
    }

    public void UpdateSchedule(bool simulate, int simulateStatus, TimeSpan simulateTimeLeft)
    {
        if (ErrorReporter.GetMainControl() != null && this.PlanOverview != null)
        {
            if (ErrorReporter.GetMainControl().InvokeRequired)
            {
                ErrorReporter.GetMainControl().InvokeDelegate((MethodInvoker)(delegate
                {
                    this.PlanOverview.UpdateSimulationStatus(simulate, simulateStatus, simulateTimeLeft);
                }));
            }
            else
            {
                this.PlanOverview.UpdateSimulationStatus(simulate, simulateStatus, simulateTimeLeft);
            }
        }
        else
        {
            this.simulate = simulate;
            this.simulateStatus = simulateStatus;
            this.simulateTimeLeft = simulateTimeLeft;
        }
    }

    /// <summary>
    /// Hides the base method; calls through a PlanController reference still reach the base and
    /// return the list panel, not this overview.
    /// </summary>
    public new PlanControlOverview GetPlanControl(bool testEngine)
    {
        if (!testEngine)
            EngineSettings.WaitForUIInitialization();

        if (this.PlanOverview == null)
        {
            if (ErrorReporter.GetMainControl() != null && ErrorReporter.GetMainControl().InvokeRequired)
            {
                ErrorReporter.GetMainControl().InvokeDelegate(((MethodInvoker)delegate { BuildPlanControlOverview(); }));
            }
            else
            {
                BuildPlanControlOverview();
            }
        }

        return PlanOverview;
    }

    public override void CreatePlanControl()
    {
        if (this.PlanControl == null)
        {
            this.PlanControl = new PlanControl();
            this.PlanControl.PlanContext = this;
            // Only a PlanStatus is shown; any other status type leaves the panel with no copy
            // status.
            if (this.ActivePlan.Status is PlanStatus)
            {
                this.PlanControl.CopyStatus = this.ActivePlan.Status;
            }
            else
            {
                this.PlanControl.CopyStatus = null;
            }


            this.PlanControl.PlanChanged += ShowHistoryTab;
            this.PlanControl.StatusChanged += (ShowHistoryTabAndSelect);
            this.PlanControl.Disposed += UnsubscribePlanEvents;
        }
    }

    public override void DeletePlan(Form form)
    {
        // No is the default button so an accidental Enter does not delete the plan.
        if (DialogResult.Yes == MessageBox.Show(form, String.Format(Properties.Resources.strDeleteBackupPlan, this.ActivePlan.Name),
                                    form.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, 
                                    MessageBoxDefaultButton.Button2))
            {
            try
            {
                PlanManager.DeletePlan(this.ActivePlan);
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(Localization.StringTable.DeletePlanLogMessage(), ex);
                // The error is shown as well as logged because the user asked for the delete and
                // must learn it did not happen.
                MessageBox.Show(form, ex.Message, Properties.Resources.strDeleteBackupPlan2, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    public override void EditPlan(IWin32Window form)
    {
        if (LicenseManager2.IsTrialExpired())
        {
            // An expired trial blocks every edit, including the one StartPlan opens for a missing
            // storage account.
            TrialExpired.Show(this.PlanControl);
            return;
        }

        // Keys are exact runtime types; a subclass of a listed plan type is not matched.
        var editDialogs = new Dictionary<Type, Type>();
        editDialogs.Add(typeof(BackupExchangePlan), typeof(EditBackupExchangePlanWizard));
        editDialogs.Add(typeof(BackupPostgreSQLPlan), typeof(EditPostgreSqlPlanWizard));
        editDialogs.Add(typeof(BackupSystemImagePlan), typeof(EditBackupSystemImagePlanWizard));
        editDialogs.Add(typeof(TorbeRo.Backup.Engine.Plan.Plan), typeof(TorbeRo.Backup.Console.Wizard.CreateBackupPlan.EditBackupPlanWizard));
        editDialogs.Add(typeof(BackupDatabasePlan), typeof(DatabasePlanDialog));
        editDialogs.Add(typeof(GarneVioPlan), typeof(EditBackupWizard2));
        editDialogs.Add(typeof(Cloud2GarneVioPlan), typeof(EditGarneVioPlanWizard));
        editDialogs.Add(typeof(BackupVirtualMachinesESXiPlan), typeof(EditVMwareBackupPlanWizard));
        editDialogs.Add(typeof(BackupVirtualMachinesHyperVPlan), typeof(EditHyperVBackupWizard));

        var planType = ActivePlan.GetType();
        // The indexer throws KeyNotFoundException for a plan type with no entry in the map.
        var planEditDialogType = editDialogs[planType];

        // Each wizard type must have a public constructor that takes the plan as its only
        // argument.
        var editDlg = (PlanWizardBase)Activator.CreateInstance(planEditDialogType, new object[] { this.ActivePlan });
        var result = editDlg.ShowWizard(form);

        // if Save button was clicked, not Cancel button
        if (result == DialogResult.OK && editDlg.IsFinishChecked() == true)
        {
            // A saved edit restarts the plan, so the new settings take effect straight away.
            this.StartPlan(form);
        }
    }

    public void ShowPlan(Form form)
    {
        try
        {
            ErrorReporter.ShowPlan(base.Plan);
        }
        catch (Exception ex)
        {
            ErrorLogger.LogError(Localization.StringTable.ShowPlanLogMessage(), ex);
            MessageBox.Show(form, ex.Message, form.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    public static string FormatPlanItems(PlanItems list)
    {
        StringBuilder sb = new StringBuilder();
        var prefix = Localization.StringTable.DoubleTab();
        // The first path is written without a leading line break; each later path gets a new line
        // first, so there is no trailing newline and an empty list gives an empty string.
        if (list.Count > 0)
        {
            sb.Append(prefix);
            sb.Append(list[0].Path);
        }

        for (int i = 1; i < list.Count; i++)
        {
            sb.AppendLine();
            sb.Append(prefix);
            sb.Append(list[i].Path);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Types not listed, including any added later, give an empty string.
    /// </summary>
    public static string FormatRecurrenceType(RecurType value)
    {
        switch (value)
        {
            case RecurType.Once:
                {
                    return Properties.Resources.strRecurrenceTypeOnce;
                }
            case RecurType.Daily:
                {
                    return Properties.Resources.strRecurrenceTypeDaily;
                }
            case RecurType.Weekly:
                {
                    return Properties.Resources.strRecurrenceTypeWeekly;
                }
            case RecurType.Monthly:
                {
                    return Properties.Resources.strRecurrenceTypeMonthly;
                }
            case RecurType.DayOfMonth:
                {
                    return Properties.Resources.strRecurrenceTypeDayOfMonth;
                }
        }
        return String.Empty;
    }

    private void BuildPlanControlOverview()
    {
        this.PlanOverview = new PlanControlOverview(this);
        // Applies simulation state that UpdateSchedule stored before the overview panel existed.
        this.PlanOverview.UpdateSimulationStatus(this.simulate, this.simulateStatus, this.simulateTimeLeft);
    }
}
