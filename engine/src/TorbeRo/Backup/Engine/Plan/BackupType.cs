namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// The kind of a SQL Server backup. A plain run of a plan (Increment, no switch) makes a full backup.
    /// </summary>
    public enum BackupType
    {
        Full = 0,
        Increment = Full,
        Diff = 1,
        Differential = Diff,
        Tlog = 2,
        TransactionLog = Tlog,
        FULL = Full,
        DIFFERENTIAL = Diff
    }
}
