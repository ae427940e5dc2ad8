using System;
using System.Collections.Generic;
using System.IO;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud;
using TorbeRo.Backup.Engine.Cloud.Connection;
using HistoryPathHelper = TorbeRo.Backup.Engine.PlanHistory.HistoryPathHelper;

/// <summary>
/// A session over one account. A directory is a local directory, whose files are shown with what
/// the account's storage holds of them; a bucket is a folder of the storage, holding the backed-up
/// files (each a directory node of its one file) and further buckets. The session is also the
/// target its backup jobs upload to. The storage is listed once, on first use.
/// </summary>
public class Session : IValidator
{
    private readonly BaseConnection connection;
    private readonly StorageAccess storage;
    private Dictionary<string, string> latestKeys;

    public Session(BaseConnection connection, bool firstFlag, bool secondFlag)
    {
        this.connection = connection;
        storage = new StorageAccess(connection);
    }

    IValidator IValidator.GetTarget()
    {
        return this;
    }

    IValidator IValidator.Validate()
    {
        return this;
    }

    bool IValidator.IsValid()
    {
        GetLatestKeys();
        return true;
    }

    bool IValidator.IsLocal()
    {
        return connection is FileSystemConnection;
    }

    /// <summary>
    /// The latest stored version's key of every backed-up file, by its history path.
    /// </summary>
    private Dictionary<string, string> GetLatestKeys()
    {
        if (latestKeys == null)
        {
            Dictionary<string, string> keys = new Dictionary<string, string>();
            Dictionary<string, DateTime> dates = new Dictionary<string, DateTime>();
            foreach (string key in storage.List())
            {
                string historyPath;
                DateTime modified;
                bool compressed;
                bool encrypted;
                if (StoredObjectFormat.TryParseKey(key, out historyPath, out modified, out compressed, out encrypted) && (!dates.ContainsKey(historyPath) || dates[historyPath] < modified))
                {
                    dates[historyPath] = modified;
                    keys[historyPath] = key;
                }
            }
            latestKeys = keys;
        }
        return latestKeys;
    }

    /// <summary>
    /// The entry of a local file: its latest stored version, or the local file with unknown flags
    /// when the storage holds none.
    /// </summary>
    private FileEntry CreateEntry(string localPath)
    {
        string key;
        if (GetLatestKeys().TryGetValue(HistoryPathHelper.GetHistoryPathFromLocal(localPath, null, null), out key))
        {
            string historyPath;
            DateTime modified;
            bool compressed;
            bool encrypted;
            StoredObjectFormat.TryParseKey(key, out historyPath, out modified, out compressed, out encrypted);
            return new FileEntry(this, localPath, Path.GetFileName(localPath), modified.ToLocalTime(), storage.GetSize(key), compressed, encrypted);
        }
        FileInfo info = new FileInfo(localPath);
        return new FileEntry(this, localPath, info.Name, info.LastWriteTime, info.Exists ? info.Length : 0, null, null);
    }

    public DirectoryNode FindDirectory(string path)
    {
        if (!Directory.Exists(path))
        {
            return null;
        }
        string fullPath = Path.GetFullPath(path);
        List<FileEntry> files = new List<FileEntry>();
        string[] names = Directory.GetFiles(fullPath);
        Array.Sort(names, StringComparer.Ordinal);
        foreach (string file in names)
        {
            files.Add(CreateEntry(file));
        }
        return new DirectoryNode(this, fullPath, Path.GetFileName(fullPath.TrimEnd(Path.DirectorySeparatorChar)), files, null);
    }

    /// <summary>
    /// The storage folder of that name ("" or "/" is the storage's top), if the storage holds
    /// anything in it.
    /// </summary>
    public Bucket FindBucket(string name)
    {
        string prefix = (name ?? string.Empty).Replace('\\', '/').Trim('/');
        foreach (string historyPath in GetLatestKeys().Keys)
        {
            if (prefix.Length == 0 || historyPath.StartsWith(prefix + "/", StringComparison.Ordinal))
            {
                return new Bucket(this, prefix);
            }
        }
        return null;
    }

    /// <summary>
    /// Reads one storage folder: its sub-folders (buckets) and its backed-up files (directory nodes).
    /// </summary>
    internal void LoadFolder(string prefix, List<Bucket> buckets, List<DirectoryNode> directories)
    {
        SortedSet<string> folders = new SortedSet<string>(StringComparer.Ordinal);
        SortedSet<string> files = new SortedSet<string>(StringComparer.Ordinal);
        foreach (string historyPath in GetLatestKeys().Keys)
        {
            string rest = prefix.Length == 0 ? historyPath : historyPath.StartsWith(prefix + "/", StringComparison.Ordinal) ? historyPath.Substring(prefix.Length + 1) : null;
            if (rest == null)
            {
                continue;
            }
            int slash = rest.IndexOf('/');
            if (slash < 0)
            {
                files.Add(historyPath);
            }
            else
            {
                folders.Add(prefix.Length == 0 ? rest.Substring(0, slash) : prefix + "/" + rest.Substring(0, slash));
            }
        }
        foreach (string folder in folders)
        {
            buckets.Add(new Bucket(this, folder));
        }
        foreach (string historyPath in files)
        {
            FileEntry entry = CreateEntry(HistoryPathHelper.GetLocalPathFromHistory(historyPath));
            directories.Add(new DirectoryNode(this, entry.GetPath(), entry.GetName(), new List<FileEntry> { entry }, entry));
        }
    }

    /// <summary>
    /// Uploads the local file as a new version (under its history path and modification time).
    /// </summary>
    internal void Upload(FileEntry entry)
    {
        string path = entry.GetPath();
        string key = StoredObjectFormat.MakeKey(HistoryPathHelper.GetHistoryPathFromLocal(path, null, null), File.GetLastWriteTimeUtc(path), false, false);
        storage.Put(key, path);
        latestKeys = null;
    }
}
