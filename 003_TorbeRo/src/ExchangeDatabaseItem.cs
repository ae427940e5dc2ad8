using System.Collections.Generic;

/// <summary>
/// An Exchange database in the account's backups; its sub-folders are its storage groups.
/// </summary>
public class ExchangeDatabaseItem : BackupContext2
{
    private List<ServerGroupItem> groups;

    public ExchangeDatabaseItem(BackupContext context, string folder) : base(context, folder)
    {
    }

    public IEnumerable<ServerGroupItem> StorageGroups
    {
        get { return groups ?? (groups = GetChildren(f => new ServerGroupItem(Context, f))); }
    }

    public void RefreshData()
    {
        Context.Refresh();
        groups = null;
    }
}
