using System.Collections.Generic;

/// <summary>
/// The backups of one database: a row for each stored version of each backup file.
/// </summary>
public class DatabaseGroup
{
    private readonly ComputerItem database;

    public DatabaseGroup(ComputerItem database)
    {
        this.database = database;
    }

    public IEnumerable<BackupItem> GetBackups()
    {
        List<BackupItem> backups = new List<BackupItem>();
        foreach (KeyValuePair<string, List<FileVersion>> file in database.Context.GetChildren(database.Folder))
        {
            file.Value.ForEach(v => backups.Add(new BackupItem(database.Context, v)));
        }
        return backups;
    }
}
