using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;

/// <summary>
/// A session with an account's storage: its history, kept in agreement with what the storage holds.
/// </summary>
public class ConnectionSession
{
    protected readonly BaseConnection connection;

    private readonly UsageSnapshot usage;

    public ConnectionSession(BaseConnection connection)
    {
        this.connection = connection;
        usage = new UsageSnapshot(connection);
        BackupHistory.Current = usage;
    }

    public UsageSnapshot GetHistory()
    {
        return usage;
    }

    /// <summary>
    /// Reads the storage again into the history.
    /// </summary>
    public void Refresh()
    {
        usage.Synchronize();
    }

    public void Reset()
    {
        Refresh();
    }
}
