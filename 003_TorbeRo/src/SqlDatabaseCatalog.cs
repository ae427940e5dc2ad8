using System.Collections.Generic;
using System.Linq;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.PlanHistory;

/// <summary>
/// The SQL Server backups of an account: "$MSSQL$/instance/database/backup file/version".
/// </summary>
public class SqlDatabaseCatalog : BackupContext2
{
    private List<SqlInstanceItem> instances;

    private SqlDatabaseCatalog(BackupContext context) : base(context, HistoryPathHelper.DatabaseFolderName)
    {
    }

    public static SqlDatabaseCatalog Load(BaseConnection connection, object credentials)
    {
        return new SqlDatabaseCatalog(new BackupBrowser(connection, credentials, false));
    }

    public bool IsLoaded { get { return instances != null; } }

    public List<SqlInstanceItem> Instances
    {
        get { return instances ?? (instances = GetChildren(f => new SqlInstanceItem(Context, f))); }
    }

    public void RefreshData()
    {
        Context.Refresh();
        instances = null;
    }

    // The restore wizard's names: the catalog, and the databases backed up in it.
    public static SqlDatabaseCatalog Create(BaseConnection connection, object credentials) { return Load(connection, credentials); }
    public List<ComputerItem> GetVersionInfos() { return Instances.SelectMany(i => i.Databases).ToList(); }
}
