/*
 * Tree node for one Exchange database backup plan. Assigning ExchangeDatabase sets the folder,
 * list control, label, icon and connection, and adds a loading child. mainWindow must be set first
 * through SetServer, because the setter reads it. CreateChildNodes builds storage group nodes
 * sorted by name and leaves an empty list for the right pane. CreateRestorePlan builds a restore
 * plan with one item path for each entry from GetItems.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.PlanHistory;

public class ExchangeDatabaseNode : BackupNodeBase {
    #region properties

    private ExchangeDatabaseItem backupPlan;

    public ExchangeDatabaseItem ExchangeDatabase {
        get { return backupPlan; }
        set {
            backupPlan = value;
            backupFolder = value.Folder;
            serverBrowser = mainWindow.exchangeBackupControl;
            Text = backupPlan.DisplayName;
            this.ImageIndex = 11;
            SelectedImageIndex = 11;
            // The placeholder child makes the node expandable before its storage groups are
            // fetched.
            Nodes.Add(LoadingNode);
            connection = value.Context.Connection;
        }
    }
    #endregion

    public override void LoadListView(object sender, TreeViewEventArgs e) {
        // A list already built by CreateChildNodes is shown as is; otherwise a single loading row
        // is shown and GetSelectedNodes is called.
        if (_backupLVItem != null) {
            serverBrowser.Elements = _backupLVItem;
        } else {
            List<VirtualListItem> backupsInfo = new List<VirtualListItem>(1);
            backupsInfo.Add(serverBrowser.VirtualListViewManager.CreateLoadingItem());
            serverBrowser.Elements = backupsInfo;
            GetSelectedNodes();
        }
    }

    public override TreeNode[] CreateChildNodes(bool forceRefresh) {
        // A forced refresh re-reads the plan before the child nodes are rebuilt from
        // StorageGroups.
        if (forceRefresh) {
            backupPlan.RefreshData();
        }

        List<ExchangeStorageGroupNode> instanceNodes = new List<ExchangeStorageGroupNode>();
        foreach (ServerGroupItem backup in backupPlan.StorageGroups) {
            ExchangeStorageGroupNode instanceNode = new ExchangeStorageGroupNode();
            instanceNode.SetServer(mainWindow);
            instanceNode.StorageGroup = backup;
            instanceNodes.Add(instanceNode);
        }
        // sortInstance is the same list, not a copy, so the ordinal name sort also orders the
        // returned array.
        List<ExchangeStorageGroupNode> sortInstance = instanceNodes;
        sortInstance.Sort((x, y) => string.CompareOrdinal(x.StorageGroup.Name, y.StorageGroup.Name));
        // An empty list marks the children as loaded, so the next LoadListView shows an empty pane
        // instead of the loading row.
        _backupLVItem = new List<VirtualListItem>(0);
        return instanceNodes.ToArray();
    }

    public override bool UpdateMenuItems() {
        if (mainWindow == null) {
            return false;
        }
        // Restore is shown and enabled, while Refresh is shown but disabled while updating is set.
        mainWindow.mnuRestore.Visible = mainWindow.mnuRestore.Enabled = true;

        mainWindow.toolStripSeparator1.Visible = true;
        mainWindow.mnuRefresh.Visible = true;
        mainWindow.mnuRefresh.Enabled = !updating;

        return true;
    }

    public override List<BackupContext2> GetItems() {
        return new List<BackupContext2> { backupPlan };
    }

    public override BaseRestorePlan CreateRestorePlan() {
        var plan = new RestorePlan();
        plan.ConnectionID = connection.ID;
        // The root folder name comes from the parent node's Backup when there is one, otherwise
        // from the default Exchange folder name. The cast requires the parent to be a
        // BackupNodeBase.
        string currentFolderName = ((BackupNodeBase)Parent).Backup != null ? ((BackupContext2)((BackupNodeBase)Parent).Backup).FolderName : HistoryPathHelper.ExchangeFolderName;
        foreach (var backup in GetItems()) {
            // GetItems holds only this plan, so one item is added, with a path formatted from the
            // root folder and this plan's folder.
            plan.Items.Add(PlanItemFactory.Create(string.Format(Localization.StringTable.DatabaseItemPathFormat(), currentFolderName, backup.FolderName)));
        }

        plan.RestorePlanType = GetRestorePlanType();
        plan.RestoreType = RestoreType.RestoreTo;
        return plan;
    }
}
