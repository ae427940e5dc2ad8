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
        BackupAfterActionCommand,
        Backup = Copy,
        Purge = Delete,
        Restore = Download,
        PreAction = BackupBeforeActionCommand,
        PostAction = BackupAfterActionCommand,
        Collect = 7,
        Disk_Image,
        Move
    }
}
