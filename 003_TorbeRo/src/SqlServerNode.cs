/*
 * Root tree node for SQL Server backups. Assigning SqlServer picks the list control when
 * mainWindow is set, creates the instance catalog and adds a loading child. CreateChildNodes turns
 * each catalog instance into a SqlDatabaseNode, kept in catalog order. Only the Refresh command is
 * offered at this level.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Properties;

internal class SqlServerNode : BackupNodeBase {
    private BackupBrowser serverInfo;
    private SqlDatabaseCatalog instancesInfo;

    public BackupBrowser SqlServer {
        set {
            this.serverInfo = value;
            // When mainWindow is null, serverBrowser keeps its earlier value, which LoadListView
            // then uses.
            if (mainWindow != null) {
                serverBrowser = mainWindow.databaseBackupFiles;
            }
            Text = Resources.strMSSQLServerInstances;
            ImageIndex = 25;
            this.SelectedImageIndex = 25;
            base.Nodes.Add(LoadingNode);
            // The catalog is built from the browser's connection and credentials. LoadListView
            // checks its IsLoaded flag together with the child list.
            instancesInfo = SqlDatabaseCatalog.Load(this.serverInfo.Connection, this.serverInfo.Credentials);
            connection = value.Connection;
        }
    }

    /// <summary>
    /// Executed after select backup instance tree
    /// </summary>
    public override void LoadListView(object sender, TreeViewEventArgs e) {
        // While the catalog or the child nodes are unloaded, a placeholder row is shown and loading is started.
        if (instancesInfo.IsLoaded && _backupLVItem != null) {
            serverBrowser.Elements = _backupLVItem;
        } else {
            List<VirtualListItem> backupsInfo = new List<VirtualListItem>(1);
            backupsInfo.Add(serverBrowser.VirtualListViewManager.CreateLoadingItem());
            serverBrowser.Elements = backupsInfo;
            GetSelectedNodes();
        }
    }

    /// <summary>
    /// Get MS SQL instances
    /// </summary>
    public override TreeNode[] CreateChildNodes(bool forceRefresh) {
        // A forced refresh re-reads the catalog before the instance nodes are rebuilt.
        if (forceRefresh) {
            instancesInfo.RefreshData();
        }

        List<SqlInstanceItem> instances = instancesInfo.Instances;
        List<SqlDatabaseNode> instanceNodes = new List<SqlDatabaseNode>(instances.Count);

        foreach (SqlInstanceItem instance in instances) {
            SqlDatabaseNode instanceNode = new SqlDatabaseNode();
            // SetServer has to come before assigning SqlDatabase, because that setter reads
            // mainWindow.
            instanceNode.SetServer(mainWindow);
            instanceNode.SqlDatabase = instance;
            instanceNodes.Add(instanceNode);
        }

        // Marks the children as built, so LoadListView shows the empty list instead of the loading
        // row once the catalog is loaded.
        _backupLVItem = new List<VirtualListItem>(0);
        return instanceNodes.ToArray();
    }

    /// <summary>
    /// Enables or disables buttons depending on the current node and selected item
    /// </summary>
    public override bool UpdateMenuItems() {
        // No Restore item is set here; only Refresh is shown, and it is disabled while updating is
        // set.
        if (mainWindow == null) {
            return false;
        }
        mainWindow.mnuRefresh.Visible = true;
        mainWindow.mnuRefresh.Enabled = !updating;
        return true;
    }
}
