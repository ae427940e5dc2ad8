using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Controls.Pages;
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;

/// <summary>
/// A node of the storage tree. Its children and its list rows load on a worker (LoadChildNodes,
/// also named CreateChildNodes); until then it holds a "retrieving" child. The storage page
/// (MainForm) holds the menu the node sets up and the right-hand panel it fills.
/// </summary>
public class BackupNodeBase : TreeNode
{
    public VersionControl MainForm;
    protected IRestoreListView<object> RightPanel;
    protected List<VirtualListItem> ListItems;
    protected BaseConnection connection;
    protected string backupFolder;
    private TreeNode loadingNode;

    public object Backup { get; protected set; }
    public bool IsLoading { get; private set; }

    protected VersionControl mainWindow { get { return MainForm; } set { MainForm = value; } }
    protected VersionControl mForm { get { return MainForm; } set { MainForm = value; } }
    protected IRestoreListView<object> serverBrowser { get { return RightPanel; } set { RightPanel = value; } }
    protected IRestoreListView<object> varGridView { get { return RightPanel; } set { RightPanel = value; } }
    protected List<VirtualListItem> _backupLVItem { get { return ListItems; } set { ListItems = value; } }
    protected List<VirtualListItem> mElement { get { return ListItems; } set { ListItems = value; } }
    protected BaseConnection mConnection { get { return connection; } set { connection = value; } }
    protected BaseConnection Connection { get { return connection; } }
    protected BaseConnection CurrentConnection { get { return connection; } }
    protected BaseConnection Account { get { return connection; } set { connection = value; } }
    protected string HistoryFolder { get { return backupFolder; } set { backupFolder = value; } }
    protected bool updating { get { return IsLoading; } }
    protected bool IsBusy { get { return IsLoading; } }
    protected TreeNode LoadingNode { get { return loadingNode ?? (loadingNode = new TreeNode(Resources.strRetrievingData, 3, 3)); } }

    public void SetServer(VersionControl owner) { MainForm = owner; }
    public void SetMediator(VersionControl owner) { SetServer(owner); }
    protected TreeNode CreateEmptyNode() { return LoadingNode; }
    public IRestoreListView<object> GetRightPanel() { return RightPanel; }

    /// <summary>
    /// Shows the node's rows; the storage page calls it when the node is selected.
    /// </summary>
    public virtual void OnBeforeExpand(object sender, TreeViewEventArgs e) { LoadListView(sender, e); }

    public virtual void LoadListView(object sender, TreeViewEventArgs e)
    {
        if (RightPanel != null)
        {
            RightPanel.Elements = ListItems ?? new List<VirtualListItem>();
        }
    }

    public virtual TreeNode[] LoadChildNodes(bool refresh) { return CreateChildNodes(refresh); }

    public virtual TreeNode[] CreateChildNodes(bool refresh) { return new TreeNode[0]; }

    public virtual bool UpdateMenuState() { return UpdateMenuItems(); }

    public virtual bool UpdateMenuItems() { return false; }

    public virtual BaseRestorePlan CreateRestorePlan() { return null; }

    public virtual RestorePlanType GetRestorePlanType() { return RestorePlanType.Files; }

    public virtual List<BackupContext2> GetItems() { return new List<BackupContext2>(); }

    protected void StartLoading() { Load(false); }
    protected void GetSelectedNodes() { Load(false); }
    protected void Drill() { Load(false); }

    /// <summary>
    /// Loads the children once, when the node is first expanded.
    /// </summary>
    public void Expanding()
    {
        if (Nodes.Count == 1 && Nodes[0] == loadingNode)
        {
            Load(false);
        }
    }

    /// <summary>
    /// Reloads the children and rows from the storage (refresh true) or the catalogs' cache, on a
    /// worker; then shows them again if the node is still selected.
    /// </summary>
    public void Load(bool refresh)
    {
        if (IsLoading)
        {
            return;
        }
        IsLoading = true;
        UpdateMenuState();
        BackgroundWorker worker = new BackgroundWorker();
        worker.DoWork += (s, e) => e.Result = LoadChildNodes(refresh);
        worker.RunWorkerCompleted += (s, e) =>
        {
            IsLoading = false;
            Nodes.Clear();
            if (e.Error != null)
            {
                ErrorLogger.Error(e.Error.Message, e.Error);
                Nodes.Add(new TreeNode(e.Error.Message, 4, 4));
            }
            else
            {
                Nodes.AddRange((TreeNode[])e.Result);
            }
            // A failed load is not shown again, which would start it again.
            if (e.Error == null && TreeView != null && TreeView.SelectedNode == this && MainForm != null)
            {
                MainForm.ShowNode(this);
            }
        };
        worker.RunWorkerAsync();
    }
}
