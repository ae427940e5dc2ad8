using System;
using System.Collections.Generic;
using TorbeRo.Backup.Engine.Plan.VM;

/// <summary>
/// A backed-up machine in the VM restore host picker, checked when the restore plan holds it.
/// </summary>
public class VirtualMachineRestoreNode : RestoreStateBase
{
    private VirtualMachineInfo machine;

    public void SetBackupItem(VirtualMachineInfo vm)
    {
        machine = vm;
        Text = vm.GetDisplayName();
    }

    public VirtualMachineInfo GetBackupItem() { return machine; }

    public void SetState(int state) { Checked = state != 0; }

    /// <summary>
    /// Checks the node if the host's machines of the plan (restoresVMs) hold this one, and takes it from them.
    /// </summary>
    public void MatchRestoredVirtualMachine(ref List<RestoredVirtualMachine> restoresVMs)
    {
        RestoredVirtualMachine found = restoresVMs.Find(vm => string.Equals(vm.VMName, machine.GetName(), StringComparison.OrdinalIgnoreCase));
        SetState(found != null ? 1 : 0);
        restoresVMs.Remove(found);
    }

    public override bool HasVirtualMachines() { return Checked; }
}
