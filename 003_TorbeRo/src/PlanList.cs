using System;
using System.Collections.Generic;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Status;

/// <summary>
/// The backup plans or the restore plans of the settings folder, one controller each. Reloaded when
/// a plan is saved or deleted; RefreshStatus passes the runners' status changes on to the plans.
/// </summary>
public class PlanList
{
    private readonly bool m_restore;
    private List<PlanController> m_plans = new List<PlanController>();

    public event EventHandler<PlanChangedEventArgs> PlanChanged;

    public PlanList(bool restore)
    {
        m_restore = restore;
        Load();
        PlanManager.PlansChanged += OnPlansChanged;
    }

    private void OnPlansChanged(object sender, PlanChangedEventArgs e)
    {
        Reload();
    }

    /// <summary>
    /// Stops following the plans, when the window that shows them is gone.
    /// </summary>
    public void Close()
    {
        PlanManager.PlansChanged -= OnPlansChanged;
    }

    public IEnumerable<PlanController> Plans
    {
        get { return m_plans; }
    }

    public int Count
    {
        get { return m_plans.Count; }
    }

    private void Load()
    {
        List<PlanController> plans = new List<PlanController>();
        foreach (BasePlan plan in PlanManager.GetPlans())
        {
            if ((plan is BaseRestorePlan) == m_restore)
            {
                plans.Add(PlanController.CreateController(plan));
            }
        }
        m_plans = plans;
    }

    public void Reload()
    {
        Load();
        PlanChanged?.Invoke(this, null);
    }

    public void RefreshStatus()
    {
        foreach (PlanController controller in m_plans)
        {
            CopyStatus now = PlanStatus.Load(controller.Plan.ID);
            CopyStatus before = controller.Plan.Status;
            if (now != null && (before == null || before.IsRunning != now.IsRunning || before.LastRunResult != now.LastRunResult
                || before.Description != now.Description))
            {
                controller.Plan.Status = now;
                controller.Plan.RaiseStatusChanged();
            }
        }
    }
}
