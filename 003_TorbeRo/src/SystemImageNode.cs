/*
 * A tree node that lists system image backups in the system image panel. Bind must run first: it
 * stores the account root, builds a flat-mode BackupBrowser to find the history folder, sets the
 * label and icon, and creates the SystemImageCatalog. Expanding shows cached rows if the catalog
 * is loaded, or an empty list and StartLoading; LoadChildNodes then turns each catalog image into
 * a SystemImageItem.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.PlanHistory;

public class SystemImageNode : BackupNodeBase {
    BackupBrowser systemImageDir;
    SystemImageCatalog systemImageHistory;

    public void Bind(BackupBrowser accountRoot) {
        this.systemImageDir = accountRoot;
        this.RightPanel = MainForm.systemImageRightPanelControl;
        // A separate browser over the same account and prefix is switched to flat mode and used
        // only to look up the history folder, so accountRoot itself is left unchanged.
        BackupBrowser systemImageRoot = new BackupBrowser(accountRoot.GetAccount(), accountRoot.GetPrefix(), false);
        systemImageRoot.SetFlatMode(true);
        this.HistoryFolder = systemImageRoot.GetFolder(HistoryPathHelper.SystemImageFolderName);
        this.Text = Resources.strSystemImageBackupNode;
        this.ImageIndex = 18;
        this.SelectedImageIndex = 18;

        systemImageHistory = SystemImageCatalog.Create(systemImageDir.GetAccount(), systemImageDir.GetPrefix());
        this.Account = accountRoot.GetAccount();
    }

    public override void OnBeforeExpand(object sender, TreeViewEventArgs e) {
        // Whether to reload depends on the catalog's loaded state, not on ListItems.
        if (this.systemImageHistory.IsLoaded()) {
            RightPanel.Elements = ListItems;
            return;
        }
        // The panel is cleared to an empty list while loading, with no placeholder row.
        RightPanel.Elements = new List<VirtualListItem>(0);
        StartLoading();
    }

    public override TreeNode[] LoadChildNodes(bool refresh) {
        if (refresh) {
            this.systemImageHistory.Refresh();
        }

        var systemImages = systemImageHistory.GetImages();
        // Rows are rebuilt on every load, and no child tree nodes are returned.
        ListItems = new List<VirtualListItem>(systemImages.Count);
        foreach (var systemImage in systemImages) {
            SystemImageItem vfsSysImage = new SystemImageItem(systemImage);
            ListItems.Add(vfsSysImage);
        }

        return new TreeNode[0];
    }

    public override RestorePlanType GetRestorePlanType() {
        return RestorePlanType.SystemImage;
    }
}
