namespace TorbeRo.Backup.Engine.Utils.Report
{
    /// <summary>
    /// The kind of a record in a plan's history; All asks for every kind.
    /// </summary>
    public enum OperationTypes
    {
        All,
        Copy,
        Delete,
        Download,
        MSSQLBackup,
        BackupBeforeActionCommand,
        BackupAfterActionCommand
    }
}
