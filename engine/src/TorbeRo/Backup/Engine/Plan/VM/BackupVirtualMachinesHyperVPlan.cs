namespace TorbeRo.Backup.Engine.Plan.VM
{
    /// <summary>
    /// A Hyper-V backup plan.
    /// </summary>
    public class BackupVirtualMachinesHyperVPlan : BackupVirtualMachinesPlan
    {
    }
}
