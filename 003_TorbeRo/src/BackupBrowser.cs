using TorbeRo.Backup.Engine.Cloud.Connection;

/// <summary>
/// The browser of an account's backups: the storage tree and the restore wizard build on it.
/// </summary>
public class BackupBrowser : BackupContext
{
    private bool caching;

    public BackupBrowser(BaseConnection connection, object credentials, bool flag) : base(connection, credentials, flag)
    {
    }

    public void SetCaching(bool value)
    {
        caching = value;
    }

    public void SetFlatMode(bool value)
    {
        SetCaching(value);
    }

    /// <summary>
    /// The history path of a top folder of the storage.
    /// </summary>
    public string GetFolder(string name)
    {
        return name;
    }
}
