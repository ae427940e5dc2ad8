using TorbeRo.Backup.Engine;

/// <summary>
/// The history of the account the current run backs up into (the last one a scanner opened).
/// </summary>
public static class BackupHistory
{
    public static UsageSnapshot Current { get; set; }

    public static TorbeRo.Backup.Engine.PlanHistory.File FindFile(string key)
    {
        return Current.FindFile(key);
    }

    public static void MarkDeleted(TorbeRo.Backup.Engine.PlanHistory.File file, bool deleted)
    {
        Current.MarkDeleted(file, deleted);
    }
}
