namespace TorbeRo.Backup.Engine.Plan
{
    public enum RestorePlanType
    {
        Files,
        SystemStateOnly,
        OSDriverOnly,
        VMOnly,
        PostgreSQLOnly,
        Database,
        MsSql = Database,
        /// <summary>
        /// MsSql shares the value 5 with Database, so numbering resumes and VmwarePlan is 6.
        /// Inserting a member anywhere before Exchange shifts every later value.
        /// </summary>
        VmwarePlan,
        HyperVPlan,
        SystemImage,
        DatabaseFiles,
        Exchange,
        File = Files,
        BareMetal = SystemImage,
        BareMental = SystemImage,
        SystemState = SystemStateOnly,
        MSSQLDatabases = Database,
        MSSQLBackupFiles = DatabaseFiles,
        MSSQLDatabaseFiles = DatabaseFiles,
        VMware = VmwarePlan,
        VMWareESXi = VmwarePlan,
        HyperV = HyperVPlan,
        PostgreSQL = PostgreSQLOnly
    }
}
