/*
 * Provides two S3 tree node kinds for the archive-to-Glacier browser. S3FolderListNode lists a
 * bucket's entries one level at a time. Entries whose path starts with either folder prefix become
 * S3PrefixNode children, and other entries are added only when IncludeFiles is set. Children are
 * sorted so that prefixed folders come first, then by name without the prefix, then unencrypted
 * before encrypted. S3PrefixNode shows the name with its prefix removed, using a fixed icon.
 */
using System.Collections.Generic;
using TorbeRo.Backup.Console.Dialogs.ArchiveToGlacier;
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Engine;

/// <summary>
/// Provides loading of folders and files
/// Loads only one level to make it faster
/// </summary>
public class S3FolderListNode : S3ObjectTreeNode {
    private bool _includeFiles;

    public bool IncludeFiles {
        get { return _includeFiles; }
        set { _includeFiles = value; }
    }

    protected override string GetDisplayText() {
        if (treeData == null) {
            return string.Empty;
        }

        // Shows the raw path with its prefix included, unlike S3PrefixNode.
        CloudBucket fsNode = treeData as CloudBucket;
        if (fsNode == null) {
            return string.Empty;
        }

        return fsNode.Path;
    }

    /// <summary>
    /// A prefixed entry starts covered (3) when this node is checked or covered, and unchecked
    /// otherwise. It then takes any lifecycle rules that match its path.
    /// </summary>
    protected override void AddChild(CloudBucket childNode) {
        if (childNode.Path.StartsWith(EngineSettings.S3FolderPrefix, System.StringComparison.InvariantCultureIgnoreCase) ||
            childNode.Path.StartsWith(EngineSettings.S3EncryptedFolderPrefix, System.StringComparison.InvariantCultureIgnoreCase)) {
            S3PrefixNode node = new S3PrefixNode();
            node.NodeData = childNode;
            node.SetState(this.StateImageIndex == 1 || this.StateImageIndex == 3 ? 3 : 0);
            node.ExtractMatchingRules(ref lifecycleRules);
            this.Nodes.Add(node);
        } else {
            // Non-prefixed entries go through the base AddChild only when IncludeFiles is true;
            // otherwise they are dropped.
            if (_includeFiles) {
                base.AddChild(childNode);
            }
        }
    }

    protected override void AddChildren(CloudBucket[] nodes) {
        List<CloudBucket> names = new List<CloudBucket>(nodes);
        // The sort runs on a copy, so the caller's array keeps its order.
        names.Sort(new System.Comparison<CloudBucket>(SortGlacierBucket));

        foreach (CloudBucket childNode in names) {
            AddChild(childNode);
        }
    }

    private int SortGlacierBucket(CloudBucket node1, CloudBucket node2) {
        bool node1IsGlacier = false,
        node2IsGlacier = false,
        node1IsEncrypted = false,
        node2IsEncrypted = false;
        string name1;
        if (node1.Path.StartsWith(EngineSettings.S3FolderPrefix, System.StringComparison.InvariantCultureIgnoreCase)) {
            node1IsGlacier = true;
            name1 = node1.Path.Substring(EngineSettings.S3FolderPrefix.Length);
        } else if (node1.Path.StartsWith(EngineSettings.S3EncryptedFolderPrefix, System.StringComparison.InvariantCultureIgnoreCase)) {
            node1IsEncrypted = true;
            name1 = node1.Path.Substring(EngineSettings.S3EncryptedFolderPrefix.Length);
        } else {
            name1 = node1.Path;
        }
        string name2;
        if (node2.Path.StartsWith(EngineSettings.S3FolderPrefix, System.StringComparison.InvariantCultureIgnoreCase)) {
            node2IsGlacier = true;
            name2 = node2.Path.Substring(EngineSettings.S3FolderPrefix.Length);
        } else if (node2.Path.StartsWith(EngineSettings.S3EncryptedFolderPrefix, System.StringComparison.InvariantCultureIgnoreCase)) {
            node2IsEncrypted = true;
            name2 = node2.Path.Substring(EngineSettings.S3EncryptedFolderPrefix.Length);
        } else {
            name2 = node2.Path;
        }
        int i;
        // Negating the bool comparison puts prefixed paths before plain ones, since true compares
        // greater than false.
        i = (node1IsGlacier | node1IsEncrypted).CompareTo(node2IsGlacier | node2IsEncrypted) * -1;
        if (i != 0) {
            return i;
        }

        // Names are compared with the prefix removed, using the culture-sensitive string
        // comparison.
        i = name1.CompareTo(name2);
        if (i != 0) {
            return i;
        }

        // On equal names the unencrypted prefix comes first, so the plain and encrypted folders of
        // one name sit next to each other.
        return node1IsEncrypted.CompareTo(node2IsEncrypted);
    }
}

/// <summary>
/// Provides loading of folders and files
/// Loads only one level to make it faster
/// </summary>
public class S3PrefixNode : S3ObjectTreeNode {
    protected override int GetImageIndex() {
        // The icon index is offset past the browser tree's own image count.
        return ArchiveToGlacierSettings.CountOfBrowserTreeImages + 9;
    }

    protected override string GetDisplayText() {
        if (treeData == null) {
            return string.Empty;
        }

        CloudBucket fsNode = treeData as CloudBucket;
        if (fsNode == null) {
            return string.Empty;
        }

        if (fsNode.Path.StartsWith(EngineSettings.S3EncryptedFolderPrefix, System.StringComparison.InvariantCultureIgnoreCase)) {
            string text = fsNode.Path.Substring(EngineSettings.S3EncryptedFolderPrefix.Length);
            return string.Format(Resources.strEncrypted, text);
        }

        // Encrypted-prefix paths are shown through the encrypted format string. Any other path has
        // the plain prefix length removed, so it must start with that prefix.
        return fsNode.Path.Substring(EngineSettings.S3FolderPrefix.Length);
    }
}
