namespace TorbeRo.Backup.Engine.Plan.VM
{
    /// <summary>
    /// A VMware ESXi backup plan.
    /// </summary>
    public class BackupVirtualMachinesESXiPlan : BackupVirtualMachinesPlan
    {
    }
}
