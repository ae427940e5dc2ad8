using TorbeRo.Backup.Engine.BackupBrowser.VM;

/// <summary>
/// The history folder of a backed-up virtual machine.
/// </summary>
public static class HistoryPathResolver
{
    public static string GetBackupDestination(bool flag, string host, HistorySearchMode mode, string machine, object settings)
    {
        return VMHistoryPathHelper.GetRootFolderName() + "/" + host + "/" + machine;
    }
}
