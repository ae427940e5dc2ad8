using System.Collections.Generic;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Controls.Pages;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.PlanHistory;

/// <summary>
/// A folder of backed-up files in the storage tree: its sub-folders are its children, its files
/// (with their versions) its rows.
/// </summary>
public class FolderNode : BackupNodeBase
{
    protected readonly BackupBrowser browser;
    private readonly string folder;

    public FolderNode(VersionControl owner, BackupBrowser browser, string folder, string text)
    {
        this.browser = browser;
        this.folder = folder;
        MainForm = owner;
        RightPanel = owner.filesBackupControl;
        connection = browser.Connection;
        Text = text;
        ImageIndex = SelectedImageIndex = 1;
        Nodes.Add(LoadingNode);
    }

    public override void LoadListView(object sender, TreeViewEventArgs e)
    {
        if (ListItems != null)
        {
            base.LoadListView(sender, e);
            return;
        }
        RightPanel.Elements = new List<VirtualListItem> { RightPanel.VirtualListViewManager.CreateLoadingItem() };
        StartLoading();
    }

    /// <summary>
    /// A history path that has versions of its own is a file; one with paths under it is a folder
    /// (the engine's "$…$" and Exchange folders at the top are not).
    /// </summary>
    public override TreeNode[] LoadChildNodes(bool refresh)
    {
        if (refresh)
        {
            browser.Refresh();
        }
        List<VirtualListItem> files = new List<VirtualListItem>();
        List<TreeNode> folders = new List<TreeNode>();
        foreach (KeyValuePair<string, List<FileVersion>> child in browser.GetChildren(folder))
        {
            string path = BackupContext.Combine(folder, child.Key);
            List<FileVersion> versions = child.Value.FindAll(v => v.HistoryPath == path);
            if (versions.Count > 0)
            {
                files.Add(new FileVersionItem(this, new BackupVersion2(browser, path, versions)));
            }
            if (versions.Count < child.Value.Count && !(folder.Length == 0 && (child.Key.StartsWith("$") || child.Key == HistoryPathHelper.ExchangeFolderName)))
            {
                folders.Add(new FolderNode(MainForm, browser, path, child.Key));
            }
        }
        ListItems = files;
        return folders.ToArray();
    }

    public override bool UpdateMenuItems()
    {
        MainForm.mnuRestore.Visible = MainForm.mnuRestore.Enabled = true;
        MainForm.toolStripSeparator1.Visible = MainForm.mnuRefresh.Visible = true;
        MainForm.mnuRefresh.Enabled = !IsLoading;
        return true;
    }

    /// <summary>
    /// Restores the files selected in the list, or else the whole folder, to where they came from.
    /// </summary>
    public override BaseRestorePlan CreateRestorePlan()
    {
        RestorePlan plan = new RestorePlan { ConnectionID = connection.ID, RestorePlanType = GetRestorePlanType(), RestoreType = RestoreType.RestoreTo, RestoreToOriginalLocation = true };
        List<BackupContext2> selected = RightPanel.GetCheckedItems();
        foreach (string path in selected.Count > 0 ? selected.ConvertAll(i => i.Folder) : new List<string> { folder })
        {
            plan.Items.Add(PlanItemFactory.Create(HistoryPathHelper.GetLocalPathFromHistory(path)));
        }
        return plan;
    }
}
