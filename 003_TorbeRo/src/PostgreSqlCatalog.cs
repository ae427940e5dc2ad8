using System.Collections.Generic;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.PostgreSQL;

/// <summary>
/// The PostgreSQL backups of an account: one index version ("PostgreSQL/$index$") per backup (CloudLocationProvider).
/// </summary>
public class PostgreSqlCatalog : BackupContext2
{
    private PostgreSqlCatalog(BackupContext context) : base(context, CloudLocationProvider.RootFolder)
    {
    }

    public static PostgreSqlCatalog Create(BaseConnection connection, object settings)
    {
        // Each catalog gets its own BackupBrowser on this connection.
        return new PostgreSqlCatalog(new BackupBrowser(connection, settings, false));
    }

    public List<FileVersion> GetVersionInfos()
    {
        string index = CloudLocationProvider.GetCopyTarget(true, CloudLocationProvider.GetIndexPrefix());
        // Keeps only the versions whose HistoryPath equals the index path. The result is an empty
        // list when none match.
        return Context.GetVersions(Folder).FindAll(v => v.HistoryPath == index);
    }
}
