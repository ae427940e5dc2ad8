/*
 * A tree node for one database instance whose backups appear as rows in the database backup panel,
 * not as child tree nodes. Assigning DatabaseNode binds the instance and sets the panel, label,
 * icon and account. OnBeforeExpand then shows cached rows, or shows a placeholder and calls
 * StartLoading, and LoadChildNodes fills ListItems from every database's backups. Restore plans
 * come from the parent node and are narrowed to this instance's database.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TorbeRo.Backup.Engine.Plan;

class DatabaseBackupNode : BackupNodeBase {
    #region fields
    private ComputerItem dbInstance;
    #endregion

    #region properties
    public ComputerItem DatabaseNode {
        get {
            return this.dbInstance;
        }
        // The setter reads the instance's name and its server's account at once, so assigning null
        // throws NullReferenceException. MainForm must already be set for the panel lookup.
        set {
            this.dbInstance = value;
            this.RightPanel = MainForm.databaseBackupFiles;

            this.Text = this.dbInstance.GetName();
            this.ImageIndex = 12;
            this.SelectedImageIndex = 12;
            this.Account = this.dbInstance.GetServer().GetAccount();
        }
    }
    #endregion

    public override bool UpdateMenuState() {
        if (this.MainForm == null) {
            return false;
        }

        this.MainForm.mnuRestore.Visible = this.MainForm.mnuRestore.Enabled = true;
        this.MainForm.toolStripSeparator1.Visible = true;
        this.MainForm.mnuRefresh.Visible = true;
        // Refresh stays disabled while IsLoading, so a reload can't be started from the menu while
        // a load runs.
        this.MainForm.mnuRefresh.Enabled = !this.IsLoading;

        return true;
    }

    public override BaseRestorePlan CreateRestorePlan() {

        // The parent must be a BackupNodeBase whose plan is a RestoreDatabasePlan, or the casts
        // throw. The plan's database list is then cleared so that it names only this instance's
        // database.
        RestoreDatabasePlan restorePlan = (RestoreDatabasePlan)((BackupNodeBase)this.Parent).CreateRestorePlan();

        restorePlan.GetDatabases().Clear();
        restorePlan.GetDatabases().Add(new RestoreDatabase() { DatabaseName = this.dbInstance.GetName(), InstanceName = this.dbInstance.GetInstance().GetName() });

        return restorePlan;
    }

    public override RestorePlanType GetRestorePlanType() {
        return RestorePlanType.Database;
    }

    public override void OnBeforeExpand(object sender, TreeViewEventArgs e) {
        // ListItems stays null until LoadChildNodes has run once, so later expands reuse the built
        // rows without loading again.
        if (this.ListItems != null) {
            this.RightPanel.Elements = ListItems;
            return;
        }
        List<VirtualListItem> empty = new List<VirtualListItem>(1);
        empty.Add(this.RightPanel.VirtualListViewManager.CreateRetrievingItem());

        this.RightPanel.Elements = empty;
        StartLoading();
    }

    public override TreeNode[] LoadChildNodes(bool refresh) {
        if (refresh) {
            this.dbInstance.Refresh();
        }

        // Rows are rebuilt from scratch on each load, one BackupItemNode per backup of every
        // database group, flattened into a single list.
        ListItems = new List<VirtualListItem>();

        foreach (DatabaseGroup database in dbInstance.GetDatabases()) {
            foreach (BackupItem transaction in database.GetBackups()) {
                BackupItemNode tran = new BackupItemNode(this, transaction);
                ListItems.Add(tran);
            }
        }

        // No child tree nodes are returned, since the backups are listed in the right panel.
        return new TreeNode[0];
    }
}
