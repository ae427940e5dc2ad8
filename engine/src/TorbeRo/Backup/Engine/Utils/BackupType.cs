namespace TorbeRo.Backup.Engine.Utils
{
    /// <summary>
    /// The kind of a database backup, as the storage browser shows it.
    /// </summary>
    public enum BackupType
    {
        Full = 0,
        FULL = Full,
        Differential = 1,
        DIFFERENTIAL = Differential,
        TransactionLog = 2
    }
}
