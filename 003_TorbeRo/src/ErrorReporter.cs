using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Controls;
using TorbeRo.Backup.Console.Controls.TabControl;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.PlanHistory.SqliteDatabaseAccessor;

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
        ShowMessageBox(owner, ex.Message);
    }

    public static void ShowError(IWin32Window owner, string message)
    {
        ShowMessageBox(owner, message);
    }

    public static void ShowError(Exception ex)
    {
        ShowException(s_form, ex);
    }

    public static void ShowMessageBox(IWin32Window owner, string message)
    {
        MessageBox.Show(owner, message, GetTitle(), MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    public static void UnhandledExceptionTrap(Exception ex)
    {
        ShowException(s_form, ex);
    }

    public static void UnhandledExceptionTrap(IWin32Window owner, Exception ex)
    {
        ShowException(owner, ex);
    }

    // The console's maintenance switches (Program.cs).

    /// <summary>
    /// Makes the product's event source in the Application log, unless it exists.
    /// </summary>
    public static void CreateEventSource()
    {
        if (!EventLog.SourceExists(EngineSettings.ProductName))
        {
            EventLog.CreateEventSource(EngineSettings.ProductName, "Application");
        }
    }

    /// <summary>
    /// Asks the licence server to release this computer's licence and tells the outcome.
    /// </summary>
    public static void ReleaseLicense(IWin32Window owner, string releasedMessage)
    {
        bool released = Licensing<LicensedProduct>.Reset() == ResetState.Success;
        MessageBox.Show(owner, released ? releasedMessage : "The licence server did not release the licence.", GetTitle(), MessageBoxButtons.OK, released ? MessageBoxIcon.Information : MessageBoxIcon.Error);
    }

    /// <summary>
    /// Lets the user set the account the backup service runs as; true when it was set.
    /// </summary>
    public static bool UpdateAccountName(IWin32Window owner, bool restartEnabled, bool restart)
    {
        using (ServiceAccountForm form = new ServiceAccountForm(WindowsServiceManager.GetService().Account, restartEnabled, restart))
        {
            return form.ShowDialog(owner) == DialogResult.OK;
        }
    }

    /// <summary>
    /// Hands the plans' schedules to the task scheduler again: each plan is saved, which its schedule goes with.
    /// </summary>
    public static void RescheduleBackupPlans(object sender, EventArgs e)
    {
        foreach (BasePlan plan in PlanManager.GetPlans())
        {
            PlanManager.SavePlan(plan);
        }
    }

    // The file plan wizard's import job calls.
    public static ImportStatus GetImportStatus(Plan plan)
    {
        ImportStatus recorded = BaseDatabaseUtil.GetImportStatus(plan.ImportSettings.JobID);
        if (recorded == ImportStatus.Cancelled || recorded == ImportStatus.AbortImport)
            return ImportStatus.Cancelled;
        S3Connection connection = plan.GetActualConnection() as S3Connection;
        if (connection != null && connection.GetImportJobStatus(plan.ImportSettings.JobID).ProgressCode == TorbeRo.S3Client.ImportExport.Data.JobProgressStatus.Completed)
            return ImportStatus.Done;
        return ImportStatus.Monitoring;
    }

    public static DateTime GetImportDate(Plan plan)
    {
        return ((S3Connection)plan.GetActualConnection()).GetImportJobStatus(plan.ImportSettings.JobID).CreationDate;
    }

    public static void SetImportStatus(Plan plan, ImportStatus status)
    {
        BaseDatabaseUtil.SaveImportStatus(plan.ImportSettings.JobID, status);
    }

    /// <summary>
    /// Reads the settings again after another program changed them.
    /// </summary>
    public static void ReloadService()
    {
        EngineSettings.Load();
    }

    /// <summary>
    /// Opens the account dialog on the provider of that kind; the account is saved when the user confirms.
    /// </summary>
    public static DialogResult CreateAccountFor(TorbeRo.Backup.Engine.Cloud.Connection.CloudType cloudType)
    {
        using (var dialog = new TorbeRo.Backup.Console.Dialogs.AccountDialog(cloudType))
        {
            return dialog.ShowDialog(MainWindow());
        }
    }

    // File differences.

    public static void Show(Exception ex)
    {
        ShowException(s_form, ex);
    }
}
