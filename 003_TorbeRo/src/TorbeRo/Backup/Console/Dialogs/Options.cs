using System;
using System.Windows.Forms;

namespace TorbeRo.Backup.Console.Dialogs
{
    /// <summary>
    /// The console's options, one tab per page.
    /// </summary>
    public class Options : Form
    {
        public enum OptionsPage { GeneralOptions, Proxy, Paths, proxy = Proxy }

        private readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill, Name = "tabs" };

        public Options()
        {
            Text = "Options";
            Size = new System.Drawing.Size(500, 400);
            foreach (OptionsPage page in Enum.GetValues(typeof(OptionsPage)))
                if (!tabs.TabPages.ContainsKey(page.ToString()))
                    tabs.TabPages.Add(page.ToString(), page.ToString());
            var close = new Button { Text = "Close", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(tabs);
            Controls.Add(close);
            AcceptButton = close;
        }

        /// <summary>
        /// Opens the dialog on the given page.
        /// </summary>
        public void View(OptionsPage page)
        {
            tabs.SelectedIndex = (int)page;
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
