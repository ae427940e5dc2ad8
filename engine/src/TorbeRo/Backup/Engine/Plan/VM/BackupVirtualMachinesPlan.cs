namespace TorbeRo.Backup.Engine.Plan.VM
{
    /// <summary>
    /// A virtual machine backup plan.
    /// </summary>
    public class BackupVirtualMachinesPlan : BaseBackupPlan
    {
    }
}
