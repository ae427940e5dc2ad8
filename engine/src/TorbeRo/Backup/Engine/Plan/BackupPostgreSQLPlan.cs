namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// A PostgreSQL backup plan: the server's data directory, copied at file level.
    /// </summary>
    public class BackupPostgreSQLPlan : BaseBackupPlan, IExchangeSettings
    {
        private string dataDirectory;

        /// <summary>
        /// The local server's data directory: the plan's own if set, else PGDATA, where PostgreSQL's tools take it from
        /// (the plan wizard has no source page).
        /// </summary>
        public string DataDirectory
        {
            get { return string.IsNullOrEmpty(dataDirectory) ? System.Environment.GetEnvironmentVariable("PGDATA") : dataDirectory; }
            set { dataDirectory = value; }
        }

        public bool SavePlanInCloud { get; set; }
    }
}
