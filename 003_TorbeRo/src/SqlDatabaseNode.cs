/*
 * Tree node for one SQL Server instance in the database backup view. Assigning SqlDatabase
 * requires mainWindow to be set first and adds a loading child. CreateChildNodes builds one
 * DatabaseBackupNode for each database, sorted by ordinal name, and leaves an empty right-pane
 * list. CreateRestorePlan builds a SQL restore plan that lists every database of the instance with
 * Windows authentication.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TorbeRo.Backup.Engine.Plan;

internal class SqlDatabaseNode : BackupNodeBase
{
    private SqlInstanceItem Backup;

    public SqlInstanceItem SqlDatabase
    {
        set
        {
            Backup = value;
            // The setter reads mainWindow, so SetServer must run before it.
            serverBrowser = mainWindow.databaseBackupFiles;
            Text = Backup.DisplayName;
            ImageIndex = 11;
            SelectedImageIndex = 11;
            base.Nodes.Add(LoadingNode);
            connection = value.Context.Connection;
        }
    }

    public override void LoadListView(object sender, TreeViewEventArgs e)
    {
        if (_backupLVItem != null)
        {
            serverBrowser.Elements = _backupLVItem;
        }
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
        // A forced refresh re-reads the instance before the database nodes are rebuilt.
        if (forceRefresh)
            Backup.RefreshData();

        var nodes = new List<DatabaseBackupNode>();
        foreach (ComputerItem instance in Backup.Databases)
        {
            var node = new DatabaseBackupNode();

            // SetServer comes before assigning DatabaseNode, so the child has mainWindow when its
            // setter runs.
            node.SetServer(mainWindow);

            node.DatabaseNode = instance;

            nodes.Add(node);
        }
        // The sort works on the same list, so the returned array is in ordinal name order.
        var sortedInstanceNodes = nodes;
        sortedInstanceNodes.Sort((x, y) => string.CompareOrdinal(x.DatabaseNode.Name, y.DatabaseNode.Name));
        // An empty list marks loading as done, so LoadListView stops showing the loading row.
        _backupLVItem = new List<VirtualListItem>(0);
        return nodes.ToArray();
    }

    public override bool UpdateMenuItems()
    {
        if (mainWindow == null)
            return false;
        // Unlike the Exchange nodes, Restore is also disabled while updating is set.
        mainWindow.mnuRestore.Visible = true;
        mainWindow.mnuRestore.Enabled = !updating;

        mainWindow.toolStripSeparator1.Visible = true;
        mainWindow.mnuRefresh.Visible = true;
        mainWindow.mnuRefresh.Enabled = !updating;

        return true;
    }

    public override BaseRestorePlan CreateRestorePlan()
    {
        var plan = new RestoreDatabasePlan();

        plan.ConnectionID = CurrentConnection.ID;

        // Windows authentication is always requested, and the file mask comes from the localized
        // string table.
        plan.WindowsAuthentication = true;

        plan.FileMask = Localization.StringTable.DatabaseFileMask();

        var backups = Backup.Databases;

        // Every database of the instance is added, each paired with this instance's display name.
        foreach (ComputerItem exchangeDatabaseBackup in backups)
        {
            plan.Databases.Add(new RestoreDatabase { DatabaseName = exchangeDatabaseBackup.DisplayName, InstanceName = Backup.DisplayName });
        }

        plan.RestorePlanType = GetRestorePlanType();
        plan.RestoreType = RestoreType.RestoreTo;
        return plan;
    }

    /// <summary>
    /// Tags the plan as a SQL Server restore.
    /// </summary>
    public override RestorePlanType GetRestorePlanType()
    {
        return RestorePlanType.MsSql;
    }
}
