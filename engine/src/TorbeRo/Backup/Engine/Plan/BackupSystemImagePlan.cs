namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// A system image backup plan.
    /// </summary>
    public class BackupSystemImagePlan : BaseBackupPlan
    {
    }
}
