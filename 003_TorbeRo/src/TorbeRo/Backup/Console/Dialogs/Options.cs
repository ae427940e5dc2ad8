using System;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Controls.Options;
using TorbeRo.Backup.Engine;

namespace TorbeRo.Backup.Console.Dialogs
{
    /// <summary>
    /// The console's options, one tab per page; callers open it on the page they need. OK stores the bandwidth
    /// page in the engine settings and saves them.
    /// </summary>
    public class Options : Form
    {
        public enum OptionsPage { GeneralOptions, Paths, Proxy, Bandwidth, proxy = Proxy }

        private readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill, Name = "tabs" };
        private readonly BandwidthOptions bandwidth = new BandwidthOptions { Dock = DockStyle.Fill };

        public Options()
        {
            Text = "Options";
            Size = new System.Drawing.Size(640, 480);
            foreach (OptionsPage page in new[] { OptionsPage.GeneralOptions, OptionsPage.Paths, OptionsPage.Proxy, OptionsPage.Bandwidth })
                tabs.TabPages.Add(page.ToString(), page.ToString());
            bandwidth.PreInit();
            tabs.TabPages[OptionsPage.Bandwidth.ToString()].Controls.Add(bandwidth);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            var cancel = new Button { Text = "Cancel", Name = "btnCancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", Name = "btnOK", DialogResult = DialogResult.OK };
            ok.Click += (s, e) => Save();
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(tabs);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// The pages' values into the engine settings, and those to their file.
        /// </summary>
        public void Save()
        {
            if (bandwidth.IsValid && bandwidth.Validate())
                EngineSettings.Save();
        }

        /// <summary>
        /// Opens the dialog on the given page.
        /// </summary>
        public void View(OptionsPage page)
        {
            tabs.SelectedTab = tabs.TabPages[page.ToString()];
        }

        public void A(OptionsPage page)
        {
            View(page);
        }

        public void ShowTab(OptionsPage page)
        {
            View(page);
        }

        public void SelectTab(OptionsPage page)
        {
            View(page);
        }
    }
}
