using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Controls.Pages;
using TorbeRo.Backup.Console.Dialogs;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.BackupBrowser.VM;
using TorbeRo.Backup.Engine.PlanHistory;

/// <summary>
/// A storage account in the storage tree: its top folders of files, and a node for each kind of
/// backup (SQL Server, Exchange, system image, virtual machines) it holds.
/// </summary>
public class AccountNode : FolderNode
{
    public AccountNode(VersionControl owner, BaseConnection account) : base(owner, new BackupBrowser(account, null, false), string.Empty, account.DisplayName)
    {
        ImageIndex = SelectedImageIndex = 22;
        ContextMenuStrip = new ContextMenuStrip();
        ContextMenuStrip.Items.Add("&Edit account...", null, (s, e) => EditAccount());
    }

    /// <summary>
    /// Opens the account on its provider page; a change is saved under its ID and the tree reads the accounts again.
    /// </summary>
    public void EditAccount()
    {
        using (AccountDialog dialog = new AccountDialog(connection))
        {
            if (dialog.ShowDialog(MainForm.FindForm()) == DialogResult.OK)
            {
                MainForm.WebNode = null;
                MainForm.Refresh();
            }
        }
    }

    public override TreeNode[] LoadChildNodes(bool refresh)
    {
        List<TreeNode> nodes = new List<TreeNode>(base.LoadChildNodes(refresh));
        ICollection<string> top = browser.GetChildren(string.Empty).Keys;
        if (top.Contains(HistoryPathHelper.DatabaseFolderName))
        {
            SqlServerNode node = new SqlServerNode();
            node.SetServer(MainForm);
            node.SqlServer = browser;
            nodes.Add(node);
        }
        if (top.Contains(HistoryPathHelper.ExchangeFolderName))
        {
            ExchangeServerNode node = new ExchangeServerNode();
            node.SetServer(MainForm);
            node.ExchangeServer = browser;
            nodes.Add(node);
        }
        if (top.Contains(HistoryPathHelper.SystemImageFolderName))
        {
            SystemImageNode node = new SystemImageNode();
            node.SetServer(MainForm);
            node.Bind(browser);
            nodes.Add(node);
        }
        // Hyper-V machines are stored as the VMware ones; their servers are told apart by their disks.
        string root = VMHistoryPathHelper.GetRootFolderName();
        List<bool> hyperV = browser.GetChildren(root).Keys.Select(s => VMwareHostProvider.IsHyperVHost(browser, BackupContext.Combine(root, s))).ToList();
        foreach (VMwareHostsNode node in new[] { hyperV.Contains(false) ? new VMwareHostsNode() : null, hyperV.Contains(true) ? new HyperVHostsNode() : null })
        {
            if (node != null)
            {
                node.SetMediator(MainForm);
                node.Initialize(browser);
                nodes.Add(node);
            }
        }
        return nodes.ToArray();
    }
}
