using System.Collections.Generic;

/// <summary>
/// What a continuous backup found since its last look.
/// </summary>
public class FileBatch
{
    private readonly List<FileEntry> changed = new List<FileEntry>();
    private readonly List<FileEntry> deleted = new List<FileEntry>();

    public List<FileEntry> Changed { get { return changed; } }

    public List<FileEntry> Deleted { get { return deleted; } }

    public IEnumerable<FileEntry> GetChangedItems() { return changed; }

    public IEnumerable<FileEntry> GetDeletedItems() { return deleted; }
}
