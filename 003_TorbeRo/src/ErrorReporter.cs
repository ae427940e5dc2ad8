using System;
using System.Drawing;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Controls;
using TorbeRo.Backup.Console.Controls.TabControl;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan;

/// <summary>
/// The console's way to its main window: the hosted MainControl, the tab switch, the plan lists and
/// the error boxes.
/// </summary>
public static class ErrorReporter
{
    private static TorbeRo.Backup.Console.ConsoleForm s_form;
    private static PlanList s_backup;
    private static PlanList s_restore;

    public static void Attach(TorbeRo.Backup.Console.ConsoleForm form)
    {
        s_form = form;
        s_backup = new PlanList(false);
        s_restore = new PlanList(true);
    }

    public static MainControl ConsoleForm()
    {
        return s_form == null ? null : s_form.MainControl;
    }

    public static MainControl GetMainControl()
    {
        return ConsoleForm();
    }

    public static MainControl b()
    {
        return ConsoleForm();
    }

    public static Control MainForm
    {
        get { return s_form; }
    }

    public static IWin32Window MainWindow()
    {
        return s_form;
    }

    public static string GetTitle()
    {
        return EngineSettings.ProductName;
    }

    public static string GetAppName()
    {
        return GetTitle();
    }

    public static string GetProductName()
    {
        return GetTitle();
    }

    public static Icon GetIcon()
    {
        return TorbeRo.Backup.Console.Properties.Resources.MainIcon;
    }

    /// <summary>
    /// The backup plans; null until the main window is up.
    /// </summary>
    public static PlanList Backup()
    {
        return s_backup;
    }

    public static PlanList Restore()
    {
        return s_restore;
    }

    public static void SwitchTab(MainControlTab tab)
    {
        GetMainControl().SelectTab(tab);
    }

    /// <summary>
    /// Shows the plan's last run in History.
    /// </summary>
    public static void SetCurrentPlan(PlanController plan)
    {
        GetMainControl().historyPage.SelectedPlan = plan;
    }

    /// <summary>
    /// Shows the failed items of the plan's last run in History.
    /// </summary>
    public static void EditPlan(PlanController plan)
    {
        GetMainControl().historyPage.SelectPlan(plan);
    }

    /// <summary>
    /// Opens the plan's tab and brings its card into view.
    /// </summary>
    public static void ShowPlan(BasePlan plan)
    {
        bool restore = plan is BaseRestorePlan;
        SwitchTab(restore ? MainControlTab.RestorePlans : MainControlTab.BackupPlans);
        foreach (PlanController controller in (restore ? s_restore : s_backup).Plans)
        {
            if (controller.Plan.ID == plan.ID)
            {
                BasePlanControl card = controller.GetPlanControl(true);
                if (card.Parent is ScrollableControl)
                {
                    ((ScrollableControl)card.Parent).ScrollControlIntoView(card);
                }
            }
        }
    }

    public static void ShowException(IWin32Window owner, Exception ex)
    {
        MessageBox.Show(owner, ex.Message, GetTitle(), MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    public static void UnhandledExceptionTrap(Exception ex)
    {
        ShowException(s_form, ex);
    }

    public static void UnhandledExceptionTrap(IWin32Window owner, Exception ex)
    {
        ShowException(owner, ex);
    }
}
