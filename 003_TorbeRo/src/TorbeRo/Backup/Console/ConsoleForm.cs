using System;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Controls;
using TorbeRo.Backup.Console.Controls.TabControl;
using TorbeRo.Backup.Engine;

namespace TorbeRo.Backup.Console
{
    /// <summary>
    /// The console's main window: the menu and tool bar, the tab tree on the left and MainControl with
    /// the tab's page. Plan status changes of the runners are picked up every second.
    /// </summary>
    public partial class ConsoleForm : Form
    {
        private readonly NavigateTree m_tabs = new NavigateTree { Dock = DockStyle.Left, Width = 160, HideSelection = false, Name = "tabs" };
        /// <summary>
        /// A WinForms timer ticks on the UI thread, so the status refresh can touch controls
        /// directly.
        /// </summary>
        private readonly Timer m_statusTimer = new Timer { Interval = 1000 };

        public MainControl MainControl { get; private set; }

        public ConsoleForm()
        {
            ErrorReporter.Attach(this);
            Text = EngineSettings.ProductName;
            Icon = ErrorReporter.GetIcon();
            ClientSize = new System.Drawing.Size(1000, 700);
            MainControl = new MainControl { Dock = DockStyle.Fill };

            // Each node's Name is the enum name; the tab-changed handler looks the node up by that
            // name.
            foreach (MainControlTab tab in new[] { MainControlTab.Welcome, MainControlTab.BackupPlans, MainControlTab.RestorePlans, MainControlTab.Storage, MainControlTab.History })
            {
                m_tabs.Nodes.Add(new TreeNode(TabName(tab)) { Tag = tab, Name = tab.ToString() });
            }
            // These two handlers mirror each other: the tree picks the tab, and a tab change picks
            // the node.
            m_tabs.AfterSelect += (s, e) => MainControl.SelectTab((MainControlTab)e.Node.Tag);
            MainControl.AddSelectedTabChanged((s, e) => m_tabs.SelectedNode = m_tabs.Nodes[e.GetTab().ToString()]);

            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem file = new ToolStripMenuItem("&File");
            ToolStripMenuItem newBackup = new ToolStripMenuItem("New &backup plan");
            foreach (string kind in new[] { "Files", "Cloud to local", "Cloud to cloud", "SQL Server", "Exchange", "System image", "VMware", "Hyper-V", "PostgreSQL" })
            {
                // The item text is the kind passed to OpenWizard, so these strings must match the
                // cases in ConsoleForm.Openers.cs.
                newBackup.DropDownItems.Add(kind, null, (s, e) => OpenWizard(((ToolStripItem)s).Text));
            }
            file.DropDownItems.Add(newBackup);
            file.DropDownItems.Add("New &restore plan", null, (s, e) => OpenWizard("Restore"));
            file.DropDownItems.Add("&Storage accounts...", null, (s, e) => OpenStorageAccounts());
            file.DropDownItems.Add("&Options...", null, (s, e) => OpenOptions());
            file.DropDownItems.Add(new ToolStripSeparator());
            file.DropDownItems.Add("E&xit", null, (s, e) => Close());
            ToolStripMenuItem view = new ToolStripMenuItem("&View");
            view.DropDownItems.Add(new ToolStripMenuItem("&Refresh", null, (s, e) => MainControl.RefreshCurrentPage(), Keys.F5));
            ToolStripMenuItem toolsMenu = new ToolStripMenuItem("&Tools");
            toolsMenu.DropDownItems.Add("Archive to &Glacier...", null, (s, e) => OpenArchiveToGlacier());
            toolsMenu.DropDownItems.Add("File &differences...", null, (s, e) => OpenFileDifferences());
            ToolStripMenuItem help = new ToolStripMenuItem("&Help");
            help.DropDownItems.Add(new ToolStripMenuItem("&Online help", null, (s, e) => MainControl.OpenOnlineHelp(), Keys.F1));
            menu.Items.AddRange(new ToolStripItem[] { file, view, toolsMenu, help });

            ToolStrip tools = new ToolStrip();
            // The tool bar's new backup plan always opens the Files wizard.
            tools.Items.Add("New backup plan", null, (s, e) => OpenWizard("Files"));
            tools.Items.Add("New restore plan", null, (s, e) => OpenWizard("Restore"));
            tools.Items.Add("Refresh", null, (s, e) => MainControl.RefreshCurrentPage());
            tools.Items.Add("Help", null, (s, e) => MainControl.OpenOnlineHelp());

            // Docking goes in reverse order of adding, so the menu, tool bar and tab tree claim
            // their edges first and MainControl fills the rest.
            Controls.Add(MainControl);
            Controls.Add(m_tabs);
            Controls.Add(tools);
            Controls.Add(menu);
            MainMenuStrip = menu;

            m_statusTimer.Tick += (s, e) =>
            {
                ErrorReporter.Backup().RefreshStatus();
                ErrorReporter.Restore().RefreshStatus();
            };
            m_statusTimer.Start();
            // Node 0 is Welcome, from the tab list above, matching the selected tab.
            MainControl.SelectTab(MainControlTab.Welcome);
            m_tabs.SelectedNode = m_tabs.Nodes[0];
        }

        private static string TabName(MainControlTab tab)
        {
            switch (tab)
            {
                case MainControlTab.BackupPlans: return "Backup plans";
                case MainControlTab.RestorePlans: return "Restore plans";
                case MainControlTab.Storage: return "Storage";
                case MainControlTab.History: return "History";
                // The name is fixed when the node is created: Welcome with no accounts, Overview
                // once any account exists.
                default: return EngineSettings.Instance.Accounts.Count == 0 ? "Welcome" : "Overview";
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Stopping here means no tick refreshes plan status after the window has closed.
            m_statusTimer.Stop();
            base.OnFormClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            // Stopped before the runners close, so no tick refreshes a closed runner.
            m_statusTimer.Stop();
            ErrorReporter.Backup().Close();
            ErrorReporter.Restore().Close();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The wizard of a new plan of the kind; in ConsoleForm.Openers.cs.
        /// </summary>
        partial void OpenWizard(string kind);

        /// <summary>
        /// These in ConsoleForm.Tools.cs.
        /// </summary>
        partial void OpenStorageAccounts();

        partial void OpenOptions();

        partial void OpenArchiveToGlacier();

        partial void OpenFileDifferences();
    }
}
