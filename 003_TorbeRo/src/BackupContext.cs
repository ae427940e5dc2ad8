using System;
using System.Collections.Generic;
using TorbeRo.Backup.Engine.Cloud;
using TorbeRo.Backup.Engine.Cloud.Connection;

/// <summary>
/// What an account's storage holds: every stored version (key "history path/modified UTC ticks"
/// with ".diff"/".gz"/".enc", see StoredObjectFormat), listed once and kept until Refresh.
/// </summary>
public class BackupContext
{
    private readonly BaseConnection connection;
    private readonly object credentials;
    private List<FileVersion> versions;

    public BackupContext(BaseConnection connection, object credentials, bool flag)
    {
        this.connection = connection;
        this.credentials = credentials;
    }

    public BaseConnection Connection { get { return connection; } }
    public BaseConnection GetConnection() { return connection; }
    public BaseConnection GetAccount() { return connection; }
    public object Credentials { get { return credentials; } }
    public object GetPrefix() { return credentials; }
    public object GetSettings() { return credentials; }

    public void Refresh()
    {
        versions = null;
    }

    /// <summary>
    /// Every stored version under the folder ("" for all), newest first; keys of another form are
    /// not versions and are left out.
    /// </summary>
    public List<FileVersion> GetVersions(string folder)
    {
        if (versions == null)
        {
            StorageAccess storage = new StorageAccess(connection);
            List<FileVersion> all = new List<FileVersion>();
            foreach (string key in storage.List())
            {
                string historyPath;
                DateTime modified;
                bool compressed, encrypted;
                if (StoredObjectFormat.TryParseKey(key, out historyPath, out modified, out compressed, out encrypted))
                {
                    all.Add(new FileVersion(key, historyPath, modified, storage.GetSize(key), compressed, encrypted) { IsDifferential = StoredObjectFormat.IsDifferential(key) });
                }
            }
            all.Sort((x, y) => y.ModifiedUtc.CompareTo(x.ModifiedUtc));
            versions = all;
        }
        return versions.FindAll(v => folder.Length == 0 || v.HistoryPath.StartsWith(folder + "/", StringComparison.Ordinal));
    }

    /// <summary>
    /// The versions under the folder grouped by the next part of their history path, by name.
    /// </summary>
    public SortedDictionary<string, List<FileVersion>> GetChildren(string folder)
    {
        SortedDictionary<string, List<FileVersion>> children = new SortedDictionary<string, List<FileVersion>>(StringComparer.Ordinal);
        foreach (FileVersion version in GetVersions(folder))
        {
            string rest = folder.Length == 0 ? version.HistoryPath : version.HistoryPath.Substring(folder.Length + 1);
            string name = rest.Split('/')[0];
            if (!children.ContainsKey(name))
            {
                children[name] = new List<FileVersion>();
            }
            children[name].Add(version);
        }
        return children;
    }

    public static string Combine(string folder, string name)
    {
        return folder.Length == 0 ? name : folder + "/" + name;
    }

    /// <summary>
    /// Whether the storage's backups are in the S3 edition's form.
    /// </summary>
    public bool IsS3BackupVersion() { return FeatureFlags.IsS3BackupVersion(); }
}
