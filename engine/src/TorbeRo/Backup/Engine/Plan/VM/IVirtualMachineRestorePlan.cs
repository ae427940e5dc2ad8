using System.Collections.Generic;

namespace TorbeRo.Backup.Engine.Plan.VM
{
    /// <summary>
    /// A restore of virtual machines: the host they are restored to.
    /// </summary>
    public interface IVirtualMachineRestorePlan
    {
        string Host { get; }
        List<RestoredVirtualMachine> GetVirtualMachines();
        void SetVirtualMachines(List<RestoredVirtualMachine> machines);
        void SetHost(string host);
        void SetLogin(string login);
        void SetPassword(string password);
        void SetOverwrite(bool overwrite);
        void SetVMRestoreBehavior(VMRestoreBehavior behavior);
        void SetPowerOn(bool powerOn);
    }
}
