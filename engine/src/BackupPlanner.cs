using System;
using System.Collections.Generic;
using System.IO;
using TorbeRo.Backup.Engine.PlanHistory;

/// <summary>
/// The watch of a continuous backup over its plan's items (less the folders the plan skips): each look
/// compares the files with the last look (modification time and size) and tells what changed and what is gone.
/// </summary>
public class BackupPlanner
{
    private readonly TorbeRo.Backup.Engine.Plan.Plan plan;
    private Dictionary<string, KeyValuePair<string, string>> known = new Dictionary<string, KeyValuePair<string, string>>();
    private bool pending;

    public BackupPlanner(TorbeRo.Backup.Engine.Plan.Plan plan)
    {
        this.plan = plan;
    }

    /// <summary>
    /// Takes the first look.
    /// </summary>
    public void Initialize()
    {
        known = Look();
    }

    public FileBatch CollectChanges()
    {
        Dictionary<string, KeyValuePair<string, string>> now = Look();
        FileBatch batch = new FileBatch();
        foreach (KeyValuePair<string, KeyValuePair<string, string>> file in now)
        {
            KeyValuePair<string, string> before;
            if (!known.TryGetValue(file.Key, out before) || before.Value != file.Value.Value)
            {
                batch.Changed.Add(new FileEntry(file.Key, file.Value.Key, HistoryPathHelper.GetHistoryPathFromLocal(file.Key, null, null)));
            }
        }
        foreach (KeyValuePair<string, KeyValuePair<string, string>> file in known)
        {
            if (!now.ContainsKey(file.Key))
            {
                batch.Deleted.Add(new FileEntry(file.Key, file.Value.Key, HistoryPathHelper.GetHistoryPathFromLocal(file.Key, null, null)));
            }
        }
        pending = batch.Deleted.Count > 0 || batch.Changed.Count > 0;
        known = now;
        return batch;
    }

    /// <summary>
    /// Whether the last look found deletions or changes (new versions), which retention has to see.
    /// </summary>
    public bool HasPendingUploads()
    {
        return pending;
    }

    private Dictionary<string, KeyValuePair<string, string>> Look()
    {
        Dictionary<string, KeyValuePair<string, string>> files = new Dictionary<string, KeyValuePair<string, string>>();
        foreach (TorbeRo.Backup.Engine.Plan.PlanItem item in plan.Items)
        {
            string root = Path.GetFullPath(item.Path);
            IEnumerable<string> found = Directory.Exists(root) ? Directory.GetFiles(root, "*", SearchOption.AllDirectories) : (System.IO.File.Exists(root) ? new[] { root } : new string[0]);
            foreach (string file in found)
            {
                if (plan.IsInSkippedFolder(file.Substring(root.Length), Path.DirectorySeparatorChar))
                {
                    continue;
                }
                FileInfo info = new FileInfo(file);
                files[file] = new KeyValuePair<string, string>(root, info.LastWriteTimeUtc.Ticks + ":" + info.Length);
            }
        }
        return files;
    }
}
