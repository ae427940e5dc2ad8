using System.Windows.Forms;
using TorbeRo.Backup.Console.Controls.VirtualList;
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;

namespace TorbeRo.Backup.Console.Controls.Pages
{
    /// <summary>
    /// The Storage tab: the browser of what the storage accounts hold. On the left the tree of the
    /// accounts and their contents, on the right the panel of the selected node; the node sets up the
    /// Restore and Refresh menu.
    /// </summary>
    public class VersionControl : UserControl
    {
        public readonly TreeView tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        public readonly ToolStripItem mnuRestore = new ToolStripButton(Resources.strRestore);
        public readonly ToolStripItem mnuRefresh = new ToolStripButton("Refresh");
        public readonly ToolStripSeparator toolStripSeparator1 = new ToolStripSeparator();
        public readonly FilesBackupControl filesBackupControl = new FilesBackupControl();
        public readonly VirtualListPanel databaseBackupFiles = new VirtualListPanel(new BackupListView());
        public readonly VirtualListPanel exchangeBackupControl = new VirtualListPanel(new FullBackupNode());
        public readonly VirtualListPanel vmwareBackupControl = new VirtualListPanel(new FileBackupsNode());
        public readonly VirtualListPanel hyperVBackupControl = new VirtualListPanel(new FileBackupsNode());
        public readonly VirtualListPanel systemImageRightPanelControl = new VirtualListPanel(new BackupTypeNode());
        private readonly SplitContainer split = new SplitContainer { Dock = DockStyle.Fill };

        public VersionControl()
        {
            tree.ImageList = ShellImageCache.GetSmallImageList();
            tree.AfterSelect += (s, e) => ShowNode(e.Node as BackupNodeBase);
            tree.BeforeExpand += (s, e) => { if (e.Node is BackupNodeBase) ((BackupNodeBase)e.Node).Expanding(); };
            mnuRefresh.Click += (s, e) => { if (tree.SelectedNode is BackupNodeBase) ((BackupNodeBase)tree.SelectedNode).Load(true); };
            mnuRestore.Click += (s, e) => Restore(tree.SelectedNode as BackupNodeBase);
            split.Panel1.Controls.Add(tree);
            Controls.Add(split);
            // Added one by one: Mono's ToolStrip(items) constructor leaves them without an owner, never shown.
            ToolStrip strip = new ToolStrip();
            Controls.Add(strip);
            strip.Items.AddRange(new[] { mnuRestore, toolStripSeparator1, mnuRefresh });
            // The tree keeps 300 pixels once the page has its size; the panel takes the rest.
            split.SizeChanged += (s, e) => { if (split.FixedPanel == FixedPanel.None && split.Width > 600) { split.SplitterDistance = 300; split.FixedPanel = FixedPanel.Panel1; } };
            Load += (s, e) => Refresh();
            ShowNode(null);
        }

        /// <summary>
        /// The cached tree of the accounts; set to null to read the accounts again on the next Refresh.
        /// </summary>
        public object WebNode { get; set; }

        public override void Refresh()
        {
            base.Refresh();
            if (WebNode != null)
            {
                return;
            }
            tree.Nodes.Clear();
            ShowNode(null);
            foreach (BaseConnection account in EngineSettings.Instance.Accounts)
            {
                tree.Nodes.Add(new AccountNode(this, account));
            }
            WebNode = tree.Nodes;
        }

        /// <summary>
        /// Shows the node's panel and rows, and the menu it offers.
        /// </summary>
        public void ShowNode(BackupNodeBase node)
        {
            mnuRestore.Visible = mnuRefresh.Visible = toolStripSeparator1.Visible = false;
            split.Panel2.Controls.Clear();
            if (node == null)
            {
                return;
            }
            node.UpdateMenuState();
            IRestoreListView<object> panel = node.GetRightPanel();
            if (panel != null)
            {
                panel.FolderNode = node;
                panel.Control.Dock = DockStyle.Fill;
                split.Panel2.Controls.Add(panel.Control);
            }
            node.OnBeforeExpand(tree, null);
        }

        /// <summary>
        /// Restore from a node: the restore wizard opens with the node's restore plan; the plan it
        /// saves is shown on the Restore plans tab.
        /// </summary>
        public BaseRestorePlan Restore(BackupNodeBase node)
        {
            BaseRestorePlan plan = node == null ? null : node.CreateRestorePlan();
            if (plan != null)
            {
                var wizard = new RestorePlanViewModel(new BackupContext(plan.GetActualConnection(), null, false), plan, null);
                if (wizard.ShowWizard(FindForm()) == DialogResult.OK && ErrorReporter.Restore() != null)
                {
                    ErrorReporter.Restore().Reload();
                    ErrorReporter.ShowPlan(plan);
                }
            }
            return plan;
        }
    }
}
