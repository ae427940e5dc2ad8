namespace TorbeRo.Backup.Engine.Plan.VM
{
    /// <summary>
    /// A machine of a VMware restore: the server it was backed up from, its name there, and the name to restore it as
    /// (empty: its own).
    /// </summary>
    public class RestoredVirtualMachine
    {
        public string HostName { get; set; }
        public string VMName { get; set; }
        public string NewVMName { get; set; }
    }
}
