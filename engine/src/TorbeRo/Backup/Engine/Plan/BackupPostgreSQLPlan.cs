namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// A PostgreSQL backup plan: the server's data directory, copied at file level.
    /// </summary>
    public class BackupPostgreSQLPlan : BaseBackupPlan, IExchangeSettings
    {
        public string DataDirectory { get; set; }
        public bool SavePlanInCloud { get; set; }
    }
}
