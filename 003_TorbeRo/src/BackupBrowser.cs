using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.PlanHistory;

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

    /// <summary>
    /// The storage's login as the VM restore host picker hands it to VMwareHostProvider.Instance: the account's ID and
    /// the browser's prefix.
    /// </summary>
    public string GetUserName() { return Connection.ID.ToString(); }
    public string GetPassword() { return Credentials as string; }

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

    // What the restore wizard shows of the storage: each kind of backup is under its own top folder.
    private bool showDeleted, showExchange, showDatabase, showVirtualMachine, showPostgreSql, showFile = true, allowBareMetal;
    public void SetShowDeletedItems(bool value) { showDeleted = value; }
    public void SetAllowBareMetalMode(bool value) { allowBareMetal = value; }
    public void SetShowExchangeItems(bool value) { showExchange = value; }
    public void SetShowDatabaseItems(bool value) { showDatabase = value; }
    public void SetShowVirtualMachineItems(bool value) { showVirtualMachine = value; }
    public void SetShowPostgreSqlItems(bool value) { showPostgreSql = value; }
    public void SetShowFileItems(bool value) { showFile = value; }

    /// <summary>
    /// Whether a top folder of the storage is shown: the product's own folders by their kind, the others as files.
    /// </summary>
    public bool IsShown(string topFolder)
    {
        switch (topFolder)
        {
            case HistoryPathHelper.ExchangeFolderName: return showExchange;
            case HistoryPathHelper.DatabaseFolderName: return showDatabase;
            case HistoryPathHelper.HVFolderName: return showVirtualMachine;
            case TorbeRo.Backup.Engine.PostgreSQL.CloudLocationProvider.RootFolder: return showPostgreSql;
            default: return showFile && !HistoryPathHelper.IsCustomPath(topFolder);
        }
    }
}
