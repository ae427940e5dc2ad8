using System.Collections.Generic;

/// <summary>
/// A SQL Server instance in the account's database backups; its sub-folders are its databases.
/// </summary>
public class SqlInstanceItem : BackupContext2
{
    private List<ComputerItem> databases;

    public SqlInstanceItem(BackupContext context, string folder) : base(context, folder)
    {
    }

    public IEnumerable<ComputerItem> Databases
    {
        get { return databases ?? (databases = GetChildren(f => new ComputerItem(this, f))); }
    }

    public void RefreshData()
    {
        Context.Refresh();
        databases = null;
    }
}
