using System;
using System.Collections.Generic;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.PlanHistory;
using TorbeRo.Backup.Engine.WindowsServer;

/// <summary>
/// The system images of an account: "$SystemImage$/WindowsImageBackup/computer/backup set/…"
/// (SystemImageManager), one image per backup set and version time.
/// </summary>
public class SystemImageCatalog : BackupContext2
{
    private List<ItemGroup> images;

    private SystemImageCatalog(BackupContext context) : base(context, HistoryPathHelper.SystemImageFolderName)
    {
    }

    public static SystemImageCatalog Create(BaseConnection connection, object prefix)
    {
        return new SystemImageCatalog(new BackupBrowser(connection, prefix, false));
    }

    /// <summary>
    /// True once GetImages has built the list, until the next Refresh.
    /// </summary>
    public bool IsLoaded() { return images != null; }

    public void Refresh()
    {
        // The context refreshes first and the cache is cleared after, so the next GetImages
        // rebuilds from fresh listings.
        Context.Refresh();
        images = null;
    }

    public IList<ItemGroup> GetImages()
    {
        if (images == null)
        {
            images = new List<ItemGroup>();
            string root = BackupContext.Combine(Folder, SystemImagePathHelper.GetRootFolder());
            // The levels are root, then computer, then backup set. Only the names of the computer
            // level are used here.
            foreach (string computer in Context.GetChildren(root).Keys)
            {
                foreach (KeyValuePair<string, List<FileVersion>> image in Context.GetChildren(BackupContext.Combine(root, computer)))
                {
                    // SortedSet drops duplicate times and orders them, giving one image per
                    // distinct version time, oldest first. Example: versions at 10:00, 10:00 and
                    // 11:00 give two images.
                    SortedSet<DateTime> dates = new SortedSet<DateTime>();
                    image.Value.ForEach(v => dates.Add(v.ModifiedUtc));
                    foreach (DateTime date in dates)
                    {
                        // Each image receives the backup set's whole version list, not only the
                        // versions of its own date.
                        images.Add(new ItemGroup(Context, BackupContext.Combine(BackupContext.Combine(root, computer), image.Key), SystemImageBackupKinds.BareMetalRecovery, date, image.Value));
                    }
                }
            }
        }
        return images;
    }

    public IList<ItemGroup> GetKinds() { return GetImages(); }
}
