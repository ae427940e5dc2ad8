using System;
using TorbeRo.Backup.Engine;

/// <summary>
/// A file: one a continuous backup found changed or deleted (its path, the plan item it is under,
/// and its path in the history), or one of a browsed account (its local path and what the storage
/// holds of it: the latest stored version's time, stored size and whether it is compressed and
/// encrypted; the flags are null when the storage holds no version).
/// </summary>
public class FileEntry : BackupNode
{
    private readonly string root;
    private readonly string key;
    private readonly DateTime date;

    public FileEntry(string path, string root, string key)
        : base(null, path, System.IO.Path.GetFileName(path), true)
    {
        this.root = root;
        this.key = key;
    }

    public FileEntry(IValidator owner, string path, string name, DateTime date, long compressedSize, bool? isCompressed, bool? isEncrypted)
        : base(owner, path, name, true)
    {
        this.date = date;
        CompressedSize = compressedSize;
        IsCompressed = isCompressed;
        IsEncrypted = isEncrypted;
    }

    public long CompressedSize { get; private set; }

    public bool? IsCompressed { get; private set; }

    public bool? IsEncrypted { get; private set; }

    public DateTime GetDate()
    {
        return date;
    }

    public string GetRoot() { return root; }

    public string GetKey() { return key; }
}
