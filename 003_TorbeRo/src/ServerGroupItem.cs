using System.Collections.Generic;

/// <summary>
/// An Exchange storage group in the account's backups: a row for each stored version of each of
/// its database files.
/// </summary>
public class ServerGroupItem : BackupContext2
{
    public ServerGroupItem(BackupContext context, string folder) : base(context, folder)
    {
    }

    public IEnumerable<StorageItem> Databases
    {
        get
        {
            List<StorageItem> files = new List<StorageItem>();
            foreach (KeyValuePair<string, List<FileVersion>> file in Context.GetChildren(Folder))
            {
                file.Value.ForEach(v => files.Add(new StorageItem(Context, v)));
            }
            return files;
        }
    }

    public void RefreshData()
    {
        Context.Refresh();
    }
}
