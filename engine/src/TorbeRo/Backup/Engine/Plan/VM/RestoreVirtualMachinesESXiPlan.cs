using System;
using System.Collections.Generic;

namespace TorbeRo.Backup.Engine.Plan.VM
{
    /// <summary>
    /// A restore of backed-up machines to a VMware ESXi/vCenter server: the server and its login, the host (empty: the
    /// server itself) and datastore to restore to, the machines at the point in time, whether to replace a machine of
    /// the same name and to power the machines on.
    /// </summary>
    public class RestoreVirtualMachinesESXiPlan : BaseRestorePlan, IVirtualMachineRestorePlan
    {
        public string ConnectionHost { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public string VMwareHost { get; set; }
        public string Datastore { get; set; }
        public List<RestoredVirtualMachine> VirtualMachines { get; set; } = new List<RestoredVirtualMachine>();
        public bool Overwrite { get; set; }
        public bool PowerOn { get; set; }

        public bool RequirePowerOn()
        {
            return PowerOn;
        }


        // The VMware host page: the vCenter the server was reached through, and the host restored to.
        public string VCenter { get; set; }
        public string Host { get { return VMwareHost; } }

        // The restore wizard's names.
        public VMRestoreBehavior VMBehavior { get; set; }
        public List<RestoredVirtualMachine> GetVirtualMachines() { return VirtualMachines; }
        public List<RestoredVirtualMachine> GetVirtualMachinesSet() { return GetVirtualMachines(); }
        public void SetVirtualMachines(List<RestoredVirtualMachine> machines) { VirtualMachines = machines; }
        public void SetHost(string host) { VMwareHost = ConnectionHost = host; }
        public void SetLogin(string login) { User = login; }
        public void SetPassword(string password) { Password = password; }
        public void SetOverwrite(bool overwrite) { Overwrite = overwrite; }
        public bool GetOverwriteSet() { return Overwrite; }
        public void SetVMRestoreBehavior(VMRestoreBehavior behavior) { VMBehavior = behavior; }
        public void SetPowerOn(bool powerOn) { PowerOn = powerOn; }
    }
}
