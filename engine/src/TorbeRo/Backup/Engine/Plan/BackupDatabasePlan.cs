namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// A SQL Server backup plan.
    /// </summary>
    public class BackupDatabasePlan : BaseBackupPlan
    {
    }
}
