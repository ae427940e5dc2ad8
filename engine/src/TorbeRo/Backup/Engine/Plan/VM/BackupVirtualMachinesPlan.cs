using System.Collections.Generic;

namespace TorbeRo.Backup.Engine.Plan.VM
{
    /// <summary>
    /// A virtual machine backup plan: the login to the host and the machines to back up.
    /// </summary>
    public class BackupVirtualMachinesPlan : BaseBackupPlan
    {
        public string Login { get; set; }
        public string Password { get; set; }
        public string Host { get; set; }
        public VMBackupTypes VMBackupType { get; set; }
        public bool SavePlanInCloud { get; set; }
        public List<string> VirtualMachines { get; set; } = new List<string>();
    }
}
