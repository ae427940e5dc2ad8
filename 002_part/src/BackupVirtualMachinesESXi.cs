using TorbeRo.Backup.Engine.Plan.VM;

/// <summary>
/// The backup of the machines of a VMware ESXi or vCenter server.
/// </summary>
class BackupVirtualMachinesESXi : VmHostBackupTask
{
    public BackupVirtualMachinesESXi(BackupVirtualMachinesESXiPlan plan) : base(plan)
    {
    }

    protected override string GetFinalized()
    {
        return ((BackupVirtualMachinesESXiPlan)Plan).ConnectionHost;
    }
}
