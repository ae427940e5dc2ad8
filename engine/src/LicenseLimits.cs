using System;
using System.Linq;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Plan.VM;
using TorbeRo.Backup.VM;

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

    /// <summary>
    /// The machines the VM backup plans back up: the selected ones, or those of their server (all, or the powered-on
    /// ones); a server that cannot be reached counts none.
    /// </summary>
    public static int GetVmCount()
    {
        return PlanStore.GetPlans().OfType<BackupVirtualMachinesPlan>().Sum(plan => plan.VMBackupType == VMBackupTypes.Selected ? plan.VirtualMachines.Count : CountMachines(plan));
    }

    private static int CountMachines(BackupVirtualMachinesPlan plan)
    {
        try
        {
            BackupVirtualMachinesESXiPlan esxi = plan as BackupVirtualMachinesESXiPlan;
            VmInventory inventory = new VmInventory(esxi != null ? esxi.ConnectionHost : Environment.MachineName, plan.Login, plan.Password);
            return inventory.GetVirtualMachines(null).Count(vm => plan.VMBackupType == VMBackupTypes.AllVms || vm.GetPowerState() == VMPowerStates.poweredOn);
        }
        catch (Exception)
        {
            return 0;
        }
    }
}
