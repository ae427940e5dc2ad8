using System.Collections.Generic;
using TorbeRo.Backup.Engine;

/// <summary>
/// A folder of an account's storage: its backed-up files and its sub-folders, read when first
/// asked for.
/// </summary>
public class Bucket : BackupNode
{
    private readonly List<Bucket> buckets = new List<Bucket>();
    private readonly List<DirectoryNode> directories = new List<DirectoryNode>();

    /// <summary>
    /// The path is "/" plus the prefix, and the name is the part after the last '/'. For example,
    /// "a/b/c" gives path "/a/b/c" and name "c", and a prefix without '/' is its own name.
    /// </summary>
    public Bucket(Session owner, string prefix)
        : base(owner, "/" + prefix, prefix.Substring(prefix.LastIndexOf('/') + 1), false)
    {
    }

    public bool IsContentLoaded()
    {
        return GetState().IsLoaded();
    }

    public bool IsExpanded()
    {
        return IsContentLoaded();
    }

    public void LoadContent()
    {
        if (!IsContentLoaded())
        {
            ((Session)GetOwner()).LoadFolder(GetPath().Substring(1), buckets, directories);
            // Set only after LoadFolder returns, so a load that throws leaves the folder unloaded
            // and the next call tries again.
            GetState().Loaded = true;
        }
    }

    public void Expand()
    {
        LoadContent();
    }

    public DirectoryNode[] GetDirectories()
    {
        LoadContent();
        return directories.ToArray();
    }

    public Bucket[] GetBuckets()
    {
        LoadContent();
        return buckets.ToArray();
    }
}
