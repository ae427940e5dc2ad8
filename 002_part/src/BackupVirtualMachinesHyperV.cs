using System;
using TorbeRo.Backup.Engine.Plan.VM;

/// <summary>
/// The backup of the machines of the Hyper-V host on this machine (it takes the caller's Windows login).
/// </summary>
class BackupVirtualMachinesHyperV : VmHostBackupTask
{
    public BackupVirtualMachinesHyperV(BackupVirtualMachinesHyperVPlan plan) : base(plan)
    {
    }

    protected override string GetFinalized()
    {
        return Environment.MachineName;
    }
}
