using System.Collections.Generic;
using TorbeRo.Backup.Engine;

/// <summary>
/// A directory of a browsed account: a local directory with its files, or a backed-up file of a
/// bucket with that one file (then GetEntry gives it; for a directory it is null).
/// </summary>
public class DirectoryNode : BackupNode
{
    private readonly List<FileEntry> files;
    private readonly FileEntry entry;

    public DirectoryNode(Session owner, string path, string name, List<FileEntry> files, FileEntry entry)
        : base(owner, path, name, true)
    {
        this.files = files;
        this.entry = entry;
    }

    public List<FileEntry> GetFiles()
    {
        return files;
    }

    public FileEntry GetEntry()
    {
        return entry;
    }
}
