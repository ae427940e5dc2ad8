namespace TorbeRo.Backup.Engine.WindowsServer
{
    /// <summary>
    /// Where a system image is written before it is stored: a temporary folder, or a folder on a local disc.
    /// </summary>
    public enum WindowsBackupTargets
    {
        TemporaryFolder,
        LocalDiscSpace
    }
}
