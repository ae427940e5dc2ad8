using System.Collections.Generic;

/// <summary>
/// An item of the storage tree: a folder of the storage (Folder, its history path) under its name.
/// </summary>
public class BackupContext2
{
    public BackupContext2(BackupContext context, string folder)
    {
        Context = context;
        Folder = folder;
        Name = folder.Substring(folder.LastIndexOf('/') + 1);
    }

    public BackupContext Context { get; private set; }
    public string Folder { get; private set; }
    public string Name { get; private set; }
    public string DisplayName { get { return Name; } }
    public string FolderName { get { return Name; } }

    public string GetName() { return Name; }

    /// <summary>
    /// The items of the folder's sub-folders, made by create from the context and the sub-folder path.
    /// </summary>
    protected List<T> GetChildren<T>(System.Func<string, T> create)
    {
        List<T> children = new List<T>();
        foreach (string name in Context.GetChildren(Folder).Keys)
        {
            children.Add(create(BackupContext.Combine(Folder, name)));
        }
        return children;
    }
}
