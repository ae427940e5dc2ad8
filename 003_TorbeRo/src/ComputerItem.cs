using System.Collections.Generic;

/// <summary>
/// A database in the account's SQL Server backups; each sub-folder is one backup file.
/// </summary>
public class ComputerItem : BackupContext2
{
    private readonly SqlInstanceItem instance;

    public ComputerItem(SqlInstanceItem instance, string folder) : base(instance.Context, folder)
    {
        this.instance = instance;
    }

    public BackupContext GetServer() { return Context; }
    public SqlInstanceItem GetInstance() { return instance; }

    public void Refresh()
    {
        Context.Refresh();
    }

    public IEnumerable<DatabaseGroup> GetDatabases()
    {
        return new[] { new DatabaseGroup(this) };
    }
}
