/// <summary>
/// A file or folder a continuous backup found changed or deleted: its path, the plan item it is
/// under, and its path in the history.
/// </summary>
public class FileEntry
{
    private readonly string path;
    private readonly string root;
    private readonly string key;

    public FileEntry(string path, string root, string key)
    {
        this.path = path;
        this.root = root;
        this.key = key;
    }

    public string GetPath() { return path; }

    public string GetRoot() { return root; }

    public string GetKey() { return key; }
}
