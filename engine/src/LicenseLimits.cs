using System;
using System.Linq;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan;

/// <summary>
/// The plan runner's plans: reading a plan by ID, its names, its removal, and whether the licence
/// lets it run.
/// </summary>
public static class LicenseLimits
{
    public static BasePlan ReadPlanByID(string id)
    {
        Guid planId;
        if (!Guid.TryParse(id, out planId))
        {
            return null;
        }
        return PlanStore.GetPlans().FirstOrDefault(p => p.ID == planId);
    }

    /// <summary>
    /// The name of the plan's log file.
    /// </summary>
    public static string GetLogIDbyID(BasePlan plan)
    {
        return System.IO.Path.Combine(EngineSettings.DefaultSettingsFolder, "Logs", plan.ID + ".log");
    }

    /// <summary>
    /// Whether the plan may run: a plan that needs no licence, or a licence or trial in force.
    /// </summary>
    public static bool IsLicensed(BasePlan plan)
    {
        string message;
        bool expired;
        return plan.IsPlanCanBeRunnedWithoutLicense || LicenseCheck.A(out message, out expired);
    }

    /// <summary>
    /// The plan's settings file name.
    /// </summary>
    public static string A(BasePlan plan)
    {
        return PlanStore.GetPlanFileName(plan.ID);
    }

    /// <summary>
    /// Removes the plan (a restore plan to delete after its run).
    /// </summary>
    public static void b(BaseRestorePlan plan)
    {
        PlanStore.Delete(plan);
    }

}
