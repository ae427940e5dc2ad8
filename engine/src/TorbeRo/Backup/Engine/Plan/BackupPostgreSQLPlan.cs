namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// A PostgreSQL backup plan.
    /// </summary>
    public class BackupPostgreSQLPlan : BaseBackupPlan
    {
    }
}
