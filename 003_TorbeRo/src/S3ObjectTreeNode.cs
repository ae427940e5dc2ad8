/*
 * Checkable S3 tree node whose check state is kept in StateImageIndex: 0 unchecked, 1 checked, 2
 * partly checked, 3 covered by a checked ancestor. Setting NodeData labels the node and adds a
 * placeholder child. On expand, GetSelectedNodes loads the children on a background worker when
 * only the placeholder is present. Existing lifecycle rules are handed down to matching nodes by
 * ExtractMatchingRules, and GetLifecycleRules walks the tree to rebuild rules from the check
 * states. SetState pushes state down the tree, while RefreshState and MarkUnchecked push partial
 * state up.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Engine;
using TorbeRo.Client.IO;
using TorbeRo.S3Client.Data;

/// <summary>
/// Describes backup item in the tree (the small plus sign to the left
/// available to expand a folder)
/// </summary>
public class S3ObjectTreeNode : TreeNode {
    /// <summary>
    /// Holds the shown bucket or object; members cast it to CloudBucket.
    /// </summary>
    protected object treeData;
    /// <summary>
    /// Set while a background load runs, so a repeated expand does not start another load.
    /// </summary>
    private bool _alreadyLoaded;
    /// <summary>
    /// Makes the next label include the transition days even when the state is not 1; GetLabelText
    /// clears it.
    /// </summary>
    private bool _instantTransition;
    /// <summary>
    /// -1 means no days have been chosen yet; GetLabelText then takes the default from the app
    /// options.
    /// </summary>
    private int _transition = -1;
    /// <summary>
    /// Rules under this node's path that no child has taken yet; AddChild hands them to new
    /// children through ExtractMatchingRules.
    /// </summary>
    protected List<LifecycleRule> lifecycleRules = new List<LifecycleRule>();

    /// <summary>
    /// Filesystem info object
    /// </summary>
    public virtual object NodeData {
        get { return treeData; }
        // Sets text and images from the new data, resets the state to unchecked and adds a
        // placeholder so the node can expand.
        set {
            treeData = value;
            CloudBucket fsInfo = treeData as CloudBucket;

            this.Text = this.GetDisplayText();
            this.Tag = fsInfo;

            int imageIndex = this.GetImageIndex();
            this.ImageIndex = imageIndex;
            this.SelectedImageIndex = imageIndex;
            this.StateImageIndex = 0;

            this.AddLoadingPlaceholder();
        }
    }


    public int TransitionDays {
        get { return _transition; }
        set {
            _transition = value;
            // Setting the days relabels the node at once.
            Text = GetLabelText();
        }
    }

    protected virtual int GetImageIndex() {
        int ind = 0;
        if (treeData == null) {
            return ind;
        }

        CloudBucket fsNode = treeData as CloudBucket;
        if (fsNode == null) {
            return ind;
        }

        return GetObjectImageIndex(fsNode);
    }

    /// <summary>
    /// Buckets pick between two icons by IsEncrypted, and unknown types get 0. The cast requires a
    /// Bucket-type object to be a CloudBucket.
    /// </summary>
    protected static int GetObjectImageIndex(CloudObject fsNode) {
        switch (fsNode.ObjectType) {
            case ObjectType.Folder:
                return 3;
            case ObjectType.VirtualFolder:
                return 4;
            case ObjectType.Document:
            case ObjectType.Archive:
                return 1;
            case ObjectType.Bucket:
                if (!((CloudBucket)fsNode).IsEncrypted) {
                    return 6;
                }
                return 7;
            default:
                return 0;
        }
    }

    /// <summary>
    /// The placeholder has no NodeData and no Tag. GetSelectedNodes and GetLifecycleRules treat a
    /// sole child of this kind as the marker for children not yet loaded.
    /// </summary>
    protected void AddLoadingPlaceholder() {
        S3ObjectTreeNode middleEvent = new S3ObjectTreeNode();
        middleEvent.Text = Resources.strRetrievingData;
        middleEvent.ImageIndex = 9;
        middleEvent.SelectedImageIndex = 9;
        this.Nodes.Add(middleEvent);
    }

    /// <summary>
    /// Rules whose prefix starts with this node's full path are applied here and removed from the
    /// caller's list, so siblings sharing that list cannot take the same rule; for example, a node
    /// for logs/ takes a rule for logs/a/. The removal happens after the loop, because a list
    /// cannot change while it is being enumerated.
    /// </summary>
    public void ExtractMatchingRules(ref List<LifecycleRule> rules) {

        List<LifecycleRule> applied = new List<LifecycleRule>();
        foreach (LifecycleRule rule in rules) {
            if (rule.Prefix.StartsWith(((CloudBucket)this.NodeData).FullPath,
                                       System.StringComparison.InvariantCultureIgnoreCase)) {
                this.ApplyRule(rule);
                applied.Add(rule);
            }
        }

        foreach (var i in applied) {
            rules.Remove(i);
        }
    }

    protected void ApplyRule(LifecycleRule rule)
    {
        // A node that is already checked ignores further rules.
        if (StateImageIndex == 1)
        {
            return;
        }
        // A rule for exactly this path checks the node, takes the rule's days (0 if none) and
        // drops the kept rules, because the whole path is covered.
        if (((CloudBucket)this.NodeData).FullPath.Equals(rule.Prefix, System.StringComparison.Ordinal))
        {
            // all items turned on after choose full rule
            this.StateImageIndex = 1;
            _instantTransition = true;
            this.TransitionDays = rule.Transition.Days.HasValue ? rule.Transition.Days.Value : 0;
            lifecycleRules.Clear();
        }
        else
        {
            // A rule for a deeper path marks this node partly checked and keeps the rule for its
            // children.
            this.StateImageIndex = 2;
            lifecycleRules.Add(rule);
        }
    }

    /// <summary>
    /// An unchecked node yields no rules, and a checked node yields one rule for its own path with
    /// the chosen days. In any other state the result depends on whether the children are loaded.
    /// </summary>
    public List<LifecycleRule> GetLifecycleRules() {
        List<LifecycleRule> prefixes = new List<LifecycleRule>();
        if (NodeData == null) {
            return prefixes;
        }

        if (this.StateImageIndex == 0) {
            return prefixes;
        }
        if (this.StateImageIndex == 1) {//self
            LifecycleRule rule = new LifecycleRule();
            rule.Enabled = true;
            rule.Prefix = ((CloudBucket)this.NodeData).FullPath;
            rule.Transition = new LifecycleTransition(_transition, null);

            prefixes.Add(rule);
            return prefixes;
        } if (Nodes.Count > 0 && ((S3ObjectTreeNode)Nodes[0]).NodeData == null)
        {
            return lifecycleRules;
        }
        else {//children
            // Rules that no child took (for entries the tree does not show) are kept as they were.
            prefixes.AddRange(lifecycleRules);
            // Each child adds its rules recursively, so a partly checked node returns the rules of
            // its whole loaded subtree.
            foreach (S3ObjectTreeNode node in this.Nodes) {
                prefixes.AddRange(node.GetLifecycleRules());
            }
            return prefixes;
        }
    }

    /// <summary>
    /// Placeholders are ignored, and a child covered by a checked ancestor (state 3) cannot be
    /// toggled on its own. Otherwise a checked node becomes unchecked and a node in any other state
    /// becomes checked.
    /// </summary>
    public virtual void ToggleState() {
        if (NodeData == null) {
            return;
        }

        if (this.Parent != null && this.StateImageIndex == 3) {
            return;
        }

        this.SetState(this.StateImageIndex == 1 ? 0 : 1);

        //also, need to set fathers as partiallychecked from bottom to top
        if (this.Parent != null) {
            ((S3ObjectTreeNode)this.Parent).RefreshState();
        }
    }

    /// <summary>
    /// Relabels this node and sets every loaded child recursively. Children of a checked or covered
    /// node get 3; otherwise they take this node's state. Placeholders are skipped.
    /// </summary>
    public virtual void SetState(int state) {
        this.StateImageIndex = state;
        this.Text = GetLabelText();

        //switch all children
        foreach (S3ObjectTreeNode node in this.Nodes) {

            if (node.NodeData != null) {
                node.SetState(this.StateImageIndex == 1 || this.StateImageIndex == 3 ? 3 : this.StateImageIndex);
            }
        }
    }

    public virtual void RefreshState() {
        //check parent
        bool allNodesChecked = true;
        bool allNodesUnchecked = true;

        foreach (S3ObjectTreeNode node in this.Nodes) {
            if (node.NodeData == null) {
                continue;
            }
            if (node.StateImageIndex == 0) {
                allNodesChecked = false;
            }
            else if (node.StateImageIndex == 1) {
                allNodesUnchecked = false;
            }
            else if (node.StateImageIndex == 2) {
                allNodesChecked = allNodesUnchecked = false;
                break;
            }
        }

        //make parent partially checked
        this.StateImageIndex = allNodesChecked ? 2 : allNodesUnchecked ? 0 : 2;

        // A partial result is pushed to every ancestor through MarkUnchecked, while an unchecked
        // result makes the parent recompute from its own children.
        if (this.StateImageIndex == 2) {
            if (this.Parent != null) {
                ((S3ObjectTreeNode)Parent).MarkUnchecked();
            }
        } else {
            if (this.Parent != null) {
                ((S3ObjectTreeNode)Parent).RefreshState();
            }
        }
    }

    /// <summary>
    /// Sets state 2 on this node and on each ancestor up to the root.
    /// </summary>
    public virtual void MarkUnchecked() {
        this.StateImageIndex = 2;
        if (this.Parent != null) {
            ((S3ObjectTreeNode)Parent).MarkUnchecked();
        }
    }

    public virtual void OnBeforeExpand(object sender, TreeViewEventArgs e) {
        GetSelectedNodes();
    }

    protected virtual string GetDisplayText() {
        if (treeData == null) {
            return string.Empty;
        }

        CloudBucket fsNode = treeData as CloudBucket;
        if (fsNode == null) {
            return string.Empty;
        }

        // check if folder is encrypted
        if (fsNode.Path.StartsWith(EngineSettings.S3EncryptedFolderPrefix, System.StringComparison.InvariantCultureIgnoreCase)) {
            return string.Format(Resources.strEncrypted, fsNode.Path);
        }

        return fsNode.Path;
    }

    /// <summary>
    /// A checked node, or one with a pending instant transition, shows its days in the label. If no
    /// days were chosen, the default is filled in and also stored in _transition, which
    /// GetLifecycleRules then uses.
    /// </summary>
    protected string GetLabelText() {
        string name = this.GetDisplayText();
        if (this.StateImageIndex == 1 || _instantTransition) {
            _instantTransition = false;
            if (_transition == -1) {
                _transition = AppOptionsStore.Instance.DefaultTransitionDays;
            }
            return string.Format(Resources.strTranstionInDays, name, _transition);
        }
        return name;
    }

    /// <summary>
    /// Loads only when no load is running and the sole child has no Tag, which marks it as the
    /// placeholder.
    /// </summary>
    private void GetSelectedNodes() {
        if (_alreadyLoaded) {
            return;
        }

        //we didn't load this node before and we need to load data for it
        if (Nodes.Count == 1 && Nodes[0].Tag == null) {
            LoadData();
        }
    }

    /// <summary>
    /// The flag is set before the worker starts, so repeated expands during the load return early.
    /// </summary>
    private void LoadData() {
        BackgroundWorker fwBackup = new BackgroundWorker();
        _alreadyLoaded = true;
        fwBackup.DoWork += new DoWorkEventHandler(LoadNodes);
        fwBackup.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnLoadCompleted);
        fwBackup.RunWorkerAsync();
    }

    /// <summary>
    /// Runs on the worker thread and touches no controls. It passes back either the entries wrapped
    /// in an object array or the caught exception, through e.Result.
    /// </summary>
    private void LoadNodes(object sender, DoWorkEventArgs e) {
        try {
            Initializer.Check();
            CloudBucket[] entries = ((CloudBucket)NodeData).GetSubDirectoriesAndFiles();
            e.Result = new object[] { entries };
        } catch (System.Exception ex) {
            e.Result = ex;
        }
    }

    protected virtual void OnLoadCompleted(object sender, RunWorkerCompletedEventArgs e) {
        // Runs on the UI thread. If the node has been removed from its tree in the meantime, the
        // result is dropped.
        if (this.TreeView == null) {
            return;
        }

        // BeginUpdate and EndUpdate hold off repainting while the children are replaced.
        TreeView.BeginUpdate();

        // Clearing removes the placeholder; after an error a new placeholder is added so the node
        // can load again.
        Nodes.Clear();

        if (e.Result is System.Exception) {
            System.Exception exception = e.Result as System.Exception;
            this.AddLoadingPlaceholder();
            ErrorLogger.ShowError(Localization.StringTable.RetrievingFoldersTitle(), exception);
        } else {
            // A null entries array leaves the node with no children.
            CloudBucket[] entries = (CloudBucket[])((object[])e.Result)[0];
            if (entries != null) {
                this.AddChildren(entries);
            }
        }

        TreeView.EndUpdate();
        // Clearing the flag lets a later expand load again when only a placeholder is present, as
        // after an error.
        _alreadyLoaded = false;
    }

    protected virtual void AddChildren(CloudBucket[] nodes) {
        foreach (CloudBucket child in nodes) {
            AddChild(child);
        }
    }

    /// <summary>
    /// A new child starts covered (3) when this node is checked or covered, and unchecked
    /// otherwise. It then takes any kept rules that match its path.
    /// </summary>
    protected virtual void AddChild(CloudBucket childNode) {
        S3ObjectTreeNode node = new S3ObjectTreeNode();
        node.NodeData = childNode;

        node.SetState(this.StateImageIndex == 1 || this.StateImageIndex == 3 ? 3 : 0);
        node.ExtractMatchingRules(ref lifecycleRules);
        this.Nodes.Add(node);
    }
}
