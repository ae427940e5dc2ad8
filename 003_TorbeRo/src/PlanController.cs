using System;
using System.Windows.Forms;
using System.Threading;
using TorbeRo.Backup.Console.Controls;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Status;
using TorbeRo.Backup.Console.Dialogs;
using Properties = TorbeRo.Backup.Console.Properties;

/// <summary>
/// Base for the per-plan presenters: one controller per engine plan, lazily owning that plan's list
/// panel and overview panel and marshalling engine events onto the UI thread.
/// </summary>
public class PlanController
{
    protected readonly BasePlan ActivePlan;
    protected BasePlanControl PlanControl;
    protected PlanControlOverview PlanOverview;

    /// <summary>
    /// Root backup plan
    /// </summary>
    public BasePlan Plan
    {
        get { return ActivePlan; }
    }

    public PlanController(BasePlan plan)
    {
        this.ActivePlan = plan;
        // The plan keeps this controller alive through these handlers until the panel is disposed
        // and UnsubscribePlanEvents detaches them.
        this.ActivePlan.PlanChanged += OnPlanChanged;
        this.ActivePlan.StatusChanged += OnStatusChanged;
    }

    public static string FormatNextRunTime(BasePlan plan)
    {
        var dateNextRun = plan.GetNextRunTime();
        // MaxValue and MinValue both mean there is no next run, so the caller gets an empty string
        // instead of a bogus date.
        if (dateNextRun == DateTime.MaxValue || dateNextRun == DateTime.MinValue)
        {
            return string.Empty;
        }

        return string.Format(Properties.Resources.strNextRunTime, dateNextRun.ToShortTimeString(), dateNextRun.ToShortDateString());
    }

    public static PlanController CreateController(BasePlan plan)
    {
        // Restore plans get their own controller type; every other plan falls through to the
        // backup controller.
        if (plan is BaseRestorePlan)
        {
            return new CloudPlanItem(plan);
        }

        return new BackupPlanController(plan);
    }

    public void RefreshPlan()
    {
        // Reuses the change handler with null arguments, so that handler must never read its event
        // args.
        OnPlanChanged(this, null);
    }

    public virtual void DeletePlan(Form form)
    {
    }

    public virtual void EditPlan(IWin32Window form)
    {
    }

    public BasePlanControl GetPlanControl(bool testEngine)
    {
        // Test engines skip the wait because no UI is ever initialized there and the call would
        // block.
        if (!testEngine)
            EngineSettings.WaitForUIInitialization();

        if (this.PlanControl == null)
        {
            if (ErrorReporter.GetMainControl() != null && ErrorReporter.GetMainControl().InvokeRequired)
            {
                // Controls must be built on the UI thread, so creation from a worker thread is
                // marshalled to the main control.
                ErrorReporter.GetMainControl().InvokeDelegate(((ThreadStart)delegate { CreatePlanControl(); }));
            }
            else
            {
                CreatePlanControl();
            }
        }

        return PlanControl;
    }

    public override string ToString()
    {
        return this.Plan.Name;
    }

    public virtual void CreatePlanControl()
    {
    }

    protected void UpdatePlanInfo()
    {
        if (this.PlanControl != null)
        {
            this.PlanControl.SetPlanInfo();
        }
    }

    protected void UpdateOverviewPlan()
    {
        if (this.PlanOverview != null)
        {
            this.PlanOverview.EnginePlan = this.ActivePlan;
        }
    }

    protected void OnPlanChanged(object sender, PlanChangedEventArgs e)
    {
        // Engine events can arrive before the window exists; blocking here keeps the update from
        // touching panels that are not ready.
        EngineSettings.WaitForUIInitialization();
        if (this.PlanControl != null)
        {
            if (this.PlanControl.InvokeRequired)
            {
                // Invoke is synchronous, so the engine thread waits until the panel has refreshed.
                this.PlanControl.Invoke((ThreadStart)(UpdatePlanInfo));
            }
            else
            {
                UpdatePlanInfo();
            }
        }

        if (this.PlanOverview != null)
        {
            if (this.PlanOverview.InvokeRequired)
            {
                this.PlanOverview.Invoke((ThreadStart)(UpdateOverviewPlan));
            }
            else
            {
                UpdateOverviewPlan();
            }
        }
    }

    /// <summary>
    /// Runs on the UI thread only; it assumes PlanControl is set because the caller checked it
    /// before marshalling.
    /// </summary>
    void UpdatePlanControlStatus()
    {
        this.PlanControl.CopyStatus = ActivePlan.Status;
        if (this.PlanOverview != null)
        {
            this.PlanOverview.EnginePlan = this.ActivePlan;
        }
    }

    protected void OnStatusChanged(object sender, StatusChangedEventArgs e)
    {
        MethodInvoker updateInvoker = null;

        // Unlike plan changes, status changes before UI start-up are dropped rather than waited
        // for, so the engine thread never blocks on them.
        if (!EngineSettings.IsUIInitialized())
            return;

        try
        {
            // Without a handle, BeginInvoke would throw, so status changes for panels not yet
            // shown are skipped.
            if (this.PlanControl != null && this.PlanControl.IsHandleCreated)
            {
                if (this.PlanControl.InvokeRequired)
                    this.PlanControl.BeginInvoke(updateInvoker ?? (updateInvoker = UpdatePlanControlStatus));
                else
                {
                    this.PlanControl.CopyStatus = ActivePlan.Status;
                    if (this.PlanOverview != null)
                    {
                        this.PlanOverview.EnginePlan = this.ActivePlan;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.LogError(Localization.StringTable.StatusChangedLogMessage(), ex);
        }
    }

    public void StartPlan(IWin32Window form, bool simulate = false, bool lazy = false)
    {
        try
        {
            ActivePlan.Start(simulate, lazy);
            // A fresh status record is stored only when Start did not throw.
            ActivePlan.Status = new PlanStatus(ActivePlan.ID);
            ActivePlan.Status.Save();
        }
        catch (MissingStorageAccountException)
        {
            var result = MessageBox.Show(form, Properties.Resources.strSpecifyStorageAccount, ErrorReporter.GetAppName(),
                         MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
            if (result == DialogResult.OK)
            {
               // Editing may start the plan again once the account is set, which can lead back
               // into this handler.
               EditPlan(form);
            }

			if (PlanControl != null)
            {
				// Refreshes the panel whether or not the user chose to edit, so it drops any
				// started look.
				PlanControl.OnPlanInfoChanged();
			}
        }
        catch(Exception ex)
        {
            ErrorLogger.LogError(Localization.StringTable.StartPlanLogMessage(), ex);
        }
    }

    public void StopPlan()
    {
        this.ActivePlan.Stop();
    }

    protected void ShowHistoryTab(object sender, EventArgs e)
    {
        ErrorReporter.SwitchTab(TorbeRo.Backup.Console.Controls.TabControl.MainControlTab.History);
        ErrorReporter.SetCurrentPlan(this);
    }

    /// <summary>
    /// Hooked to the panel's Disposed event so a closed panel stops receiving engine events.
    /// </summary>
    protected void UnsubscribePlanEvents(object sender, EventArgs e)
    {
        this.ActivePlan.PlanChanged -= OnPlanChanged;
        this.ActivePlan.StatusChanged -= OnStatusChanged;
    }

    protected void ShowHistoryTabAndSelect(object sender, System.EventArgs e)
    {
        ErrorReporter.SwitchTab(TorbeRo.Backup.Console.Controls.TabControl.MainControlTab.History);
        ErrorReporter.EditPlan(this);
    }
}
