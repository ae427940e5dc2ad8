/*
 * Tree node for an Exchange storage group. It has no tree children: CreateChildNodes fills the
 * right-pane list with one BackupVersionNode for each database backup file, and LoadListView shows
 * that list once it is built. CreateRestorePlan relies on the node sitting under an
 * ExchangeDatabaseNode, whose own parent supplies the root folder name.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.PlanHistory;

public class ExchangeStorageGroupNode : BackupNodeBase
{
    private ServerGroupItem _backup;

    public ServerGroupItem StorageGroup
    {
        get { return _backup; }
        set
        {
            _backup = value;
            // Unlike the database node, this setter adds no loading child.
            backupFolder = _backup.Folder;
            serverBrowser = mainWindow.exchangeBackupControl;

            Text = _backup.DisplayName;

            ImageIndex = 15;
            SelectedImageIndex = 15;

            connection = _backup.Context.Connection;
        }
    }

    public override void LoadListView(object sender, TreeViewEventArgs e)
    {
        if (_backupLVItem != null)
            serverBrowser.Elements = _backupLVItem;
        else
        {
            var biList = new List<VirtualListItem>(1);
            biList.Add(serverBrowser.VirtualListViewManager.CreateLoadingItem());
            serverBrowser.Elements = biList;
            GetSelectedNodes();
        }
    }

    public override TreeNode[] CreateChildNodes(bool forceRefresh)
    {
        // A forced refresh re-reads the group before the list is rebuilt.
        if (forceRefresh)
            StorageGroup.RefreshData();

        //preload
        _backupLVItem = new List<VirtualListItem>();

        foreach (StorageItem exchangeDatabaseBackupFile in StorageGroup.Databases)
        {
            // Each version row keeps this node as its folder node.
            var databaseNode = new BackupVersionNode(this, exchangeDatabaseBackupFile);
            _backupLVItem.Add(databaseNode);
        }
        // An empty array gives the tree no children; the backup files live only in the list.
        return new TreeNode[] { };
    }

    public override bool UpdateMenuItems()
    {
        if (mainWindow == null)
            return false;
        mainWindow.mnuRestore.Visible = mainWindow.mnuRestore.Enabled = true;

        mainWindow.toolStripSeparator1.Visible = true;
        mainWindow.mnuRefresh.Visible = true;
        // Refresh stays disabled while updating is set.
        mainWindow.mnuRefresh.Enabled = !updating;

        return true;
    }

    public override List<BackupContext2> GetItems()
    {
        return new List<BackupContext2> { StorageGroup };
    }

    public override BaseRestorePlan CreateRestorePlan()
    {
        var plan = new RestorePlan();
        plan.ConnectionID = connection.ID;
        // The node two levels up must be a BackupNodeBase and its parent an ExchangeDatabaseNode,
        // or the casts throw. For example, root, db1 and sg1 give the path root/db1/sg1.
        string currentFolderName = ((BackupNodeBase)Parent.Parent).Backup != null ? ((BackupContext2)((BackupNodeBase)Parent.Parent).Backup).FolderName : HistoryPathHelper.ExchangeFolderName;
        string backupName = ((ExchangeDatabaseNode)Parent).ExchangeDatabase.FolderName;
        var selected = GetItems();
        foreach (var backup in selected)
        {
            plan.Items.Add(PlanItemFactory.Create(string.Format(@"{0}/{1}/{2}", currentFolderName, backupName, backup.DisplayName)));
        }

        plan.RestorePlanType = GetRestorePlanType();
        plan.RestoreType = RestoreType.RestoreTo;
        return plan;
    }
}
