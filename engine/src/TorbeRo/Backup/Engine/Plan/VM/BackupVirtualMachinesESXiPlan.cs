namespace TorbeRo.Backup.Engine.Plan.VM
{
    /// <summary>
    /// A VMware ESXi backup plan: the ESXi or vCenter server it connects to.
    /// </summary>
    public class BackupVirtualMachinesESXiPlan : BackupVirtualMachinesPlan
    {
        public string ConnectionHost { get; set; }
        public string VCenter { get; set; }
        public string HostFullPath { get; set; }
    }
}
