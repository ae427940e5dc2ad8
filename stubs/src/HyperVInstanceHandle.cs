// Stand-in for the console's client of the Hyper-V host on this machine (the host named as this machine in
// TorbeRo.Stubs.VmHost): its machines.
using System;
using System.Collections.Generic;
using TorbeRo.Backup.VM;

public class HyperVInstanceHandle
{
    public List<VmInfo> GetMachineList(object cancel)
    {
        return new List<VmInfo>(new VmInventory(Environment.MachineName, null, null).GetVirtualMachines(cancel));
    }
}
