using System.Collections.Generic;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.PlanHistory;

/// <summary>
/// The Exchange backups of an account: "Exchange/host/[storage group/]database/file" (BackupPathBuilder): the hosts are
/// the catalog's databases, their sub-folders its storage groups.
/// </summary>
public class ExchangeServerCatalog : BackupContext2
{
    private List<ExchangeDatabaseItem> databases;

    private ExchangeServerCatalog(BackupContext context) : base(context, HistoryPathHelper.ExchangeFolderName)
    {
    }

    public static ExchangeServerCatalog Load(BaseConnection connection, object credentials)
    {
        return new ExchangeServerCatalog(new BackupBrowser(connection, credentials, false));
    }

    public bool IsLoaded { get { return databases != null; } }

    public List<ExchangeDatabaseItem> Databases
    {
        get { return databases ?? (databases = GetChildren(f => new ExchangeDatabaseItem(Context, f))); }
    }

    public void RefreshData()
    {
        Context.Refresh();
        databases = null;
    }
}
