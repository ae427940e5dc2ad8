/*
 * Tree node for the Exchange server root. Assigning ExchangeServer sets the list control, looks up
 * the Exchange backup folder through a caching browser, creates the database catalog and adds a
 * loading child; mainWindow must be set first. CreateChildNodes turns the catalog's databases into
 * ExchangeDatabaseNode children, kept in catalog order.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Engine.PlanHistory;

public class ExchangeServerNode : BackupNodeBase {
    private BackupBrowser serverInfo;
    private ExchangeServerCatalog catalog;

    public BackupBrowser ExchangeServer {
        set {
            serverInfo = value;
            serverBrowser = mainWindow.exchangeBackupControl;
            // A second browser is built from the same connection and credentials with caching on,
            // and is used here only to look up the folder.
            BackupBrowser browser = new BackupBrowser(value.Connection, value.Credentials, false);
            browser.SetCaching(true);
            backupFolder = browser.GetFolder(HistoryPathHelper.ExchangeFolderName);
            Text = Resources.strExchangeServerInstances;
            this.ImageIndex = 17;
            this.SelectedImageIndex = 17;
            Nodes.Add(LoadingNode);
            // The catalog is created in the setter, and LoadListView reads its IsLoaded flag, so
            // the setter must run before the node is selected.
            catalog = ExchangeServerCatalog.Load(serverInfo.Connection, serverInfo.Credentials);
            connection = value.Connection;
        }
    }

    public override void LoadListView(object sender, TreeViewEventArgs e) {
        // While the catalog or the child nodes are unloaded, a placeholder row is shown and loading is started.
        if (catalog.IsLoaded && _backupLVItem != null) {
            serverBrowser.Elements = _backupLVItem;
        } else {
            List<VirtualListItem> backupsInfo = new List<VirtualListItem>(1);
            backupsInfo.Add(serverBrowser.VirtualListViewManager.CreateLoadingItem());
            serverBrowser.Elements = backupsInfo;
            GetSelectedNodes();
        }
    }

    public override TreeNode[] CreateChildNodes(bool forceRefresh) {
        if (forceRefresh) {
            catalog.RefreshData();
        }

        List<ExchangeDatabaseItem> databases = catalog.Databases;
        List<ExchangeDatabaseNode> databaseNodes = new List<ExchangeDatabaseNode>(databases.Count);

        foreach (ExchangeDatabaseItem database in databases) {
            ExchangeDatabaseNode databaseNode = new ExchangeDatabaseNode();
            // SetServer has to come before assigning ExchangeDatabase, because that setter reads
            // mainWindow.
            databaseNode.SetServer(mainWindow);
            databaseNode.ExchangeDatabase = database;
            databaseNodes.Add(databaseNode);
        }

        // An empty list marks the children as built for LoadListView.
        _backupLVItem = new List<VirtualListItem>(0);
        return databaseNodes.ToArray();
    }
}
