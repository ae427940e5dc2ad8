namespace TorbeRo.Backup.Engine.Plan.Exchange
{
    /// <summary>
    /// An Exchange backup plan.
    /// </summary>
    public class BackupExchangePlan : BaseBackupPlan
    {
    }
}
