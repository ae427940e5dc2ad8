using System;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Controls.Options;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Utils.Options;

namespace TorbeRo.Backup.Console.Dialogs
{
    /// <summary>
    /// The console's options, one tab per page; callers open it on the page they need. OK stores the default
    /// retention (General), the paths, the proxy and the bandwidth page in the engine settings and saves them.
    /// </summary>
    public class Options : Form
    {
        /// <summary>
        /// Tabs are keyed by these names, which View and Save look up through ToString. proxy has
        /// the same value as Proxy.
        /// </summary>
        public enum OptionsPage { GeneralOptions, Paths, Proxy, Bandwidth, proxy = Proxy }

        private readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill, Name = "tabs" };
        private readonly BandwidthOptions bandwidth = new BandwidthOptions { Dock = DockStyle.Fill };
        private readonly TorbeRo.Backup.Console.Controls.PurgeOptions retention = new TorbeRo.Backup.Console.Controls.PurgeOptions { Name = "defaultRetention" };

        public Options()
        {
            Text = "Options";
            Size = new System.Drawing.Size(640, 480);
            tabs.TabPages.Add(OptionsPage.GeneralOptions.ToString(), Localization.StringTable.OptionsGeneralTitle());
            tabs.TabPages.Add(OptionsPage.Paths.ToString(), Localization.StringTable.OptionsPathsTitle());
            tabs.TabPages.Add(OptionsPage.Proxy.ToString(), Localization.StringTable.OptionsProxyTitle());
            tabs.TabPages.Add(OptionsPage.Bandwidth.ToString(), Localization.StringTable.OptionsBandwidthTitle());
            // The bandwidth page is initialized before it is placed on its tab.
            bandwidth.PreInit();
            tabs.TabPages[OptionsPage.Bandwidth.ToString()].Controls.Add(bandwidth);
            ProxySettings proxy = EngineSettings.Instance.Proxer;
            TabPage proxyPage = tabs.TabPages[OptionsPage.Proxy.ToString()], pathsPage = tabs.TabPages[OptionsPage.Paths.ToString()];
            // Field puts each row 30 px below the last; row 0 sits at 12.
            proxyAddress = Field(proxyPage, "Proxy address (empty: the system's)", proxy.Address, 0);
            proxyPort = Field(proxyPage, "Port", proxy.Port.ToString(), 1);
            proxyUser = Field(proxyPage, "User name", proxy.UserName, 2);
            proxyPassword = Field(proxyPage, "Password", proxy.Password, 3);
            proxyPassword.UseSystemPasswordChar = true;
            tempFolder = Field(pathsPage, "Temporary folder", EngineSettings.Instance.MemoryManagerTemporaryFolder, 0);
            logFolder = Field(pathsPage, "Log folder", EngineSettings.Instance.LoggingPath, 1);
            TabPage generalPage = tabs.TabPages[OptionsPage.GeneralOptions.ToString()];
            generalPage.Controls.Add(new Label { Text = "Default retention of the plans that use the defaults:", Left = 12, Top = 15, Width = 560 });
            retention.SetBounds(12, 42, 400, 104);
            // The defaults page has no delayed purge, so that control is hidden.
            retention.ShowDelayPurge = false;
            retention.NumberOfVersions = EngineSettings.Instance.DefaultRetentionNumberOfVersions;
            retention.RetentionTime = EngineSettings.Instance.DefaultRetentionTime;
            retention.RetentionDeleteLastVersion = EngineSettings.Instance.DefaultRetentionDeleteLastVersion;
            generalPage.Controls.Add(retention);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            var cancel = new Button { Text = "Cancel", Name = "btnCancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", Name = "btnOK", DialogResult = DialogResult.OK };
            // ok also carries DialogResult.OK, so the dialog closes after Save runs, whatever the
            // outcome.
            ok.Click += (s, e) => Save();
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(tabs);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private readonly TextBox proxyAddress, proxyPort, proxyUser, proxyPassword, tempFolder, logFolder;

        private static TextBox Field(TabPage page, string label, string text, int row)
        {
            // The label sits 3 px lower than its box. For example, row 2 gives the box top 72 and
            // the label top 75.
            var box = new TextBox { Text = text, Left = 220, Top = 12 + row * 30, Width = 360 };
            page.Controls.Add(new Label { Text = label, Left = 12, Top = 15 + row * 30, Width = 205 });
            page.Controls.Add(box);
            return box;
        }

        /// <summary>
        /// The pages' values into the engine settings, and those to their file.
        /// </summary>
        public void Save()
        {
            ProxySettings proxy = EngineSettings.Instance.Proxer;
            int port;
            proxy.Address = proxyAddress.Text.Trim();
            // An empty or non-numeric port is stored as 0. Only the address is trimmed.
            proxy.Port = int.TryParse(proxyPort.Text, out port) ? port : 0;
            proxy.UserName = proxyUser.Text;
            proxy.Password = proxyPassword.Text;
            // These values change the in-memory settings even when the file is not written below.
            EngineSettings.Instance.MemoryManagerTemporaryFolder = tempFolder.Text;
            EngineSettings.Instance.LoggingPath = logFolder.Text;
            EngineSettings.Instance.DefaultRetentionNumberOfVersions = retention.NumberOfVersions;
            EngineSettings.Instance.DefaultRetentionTime = retention.RetentionTime;
            EngineSettings.Instance.DefaultRetentionDeleteLastVersion = retention.RetentionDeleteLastVersion;
            // Validate runs only after IsValid passes. If either fails, nothing is written to the
            // file.
            if (bandwidth.IsValid && bandwidth.Validate())
                EngineSettings.Save();
            // The proxy is applied after the save attempt, whether or not the file was written.
            proxy.SetCommonProxy();
        }

        /// <summary>
        /// Opens the dialog on the given page.
        /// </summary>
        public void View(OptionsPage page)
        {
            tabs.SelectedTab = tabs.TabPages[page.ToString()];
        }


        /// <summary>
        /// Same as View.
        /// </summary>
        public void ShowTab(OptionsPage page)
        {
            View(page);
        }

        /// <summary>
        /// Same as View.
        /// </summary>
        public void SelectTab(OptionsPage page)
        {
            View(page);
        }
    }
}
