/*
 * Keeps one panel holding either a first-run welcome page or the overview page, and can switch
 * from the first to the second. initializePage builds the chosen page, docks it in the panel in
 * place of the old one, and records whether the welcome content is showing. ReloadPage uses that
 * flag so the switch happens only from the welcome state. Help requests from the overview page are
 * re-raised through helpRequested, and Refresh is forwarded to the current page when it implements
 * IRefreshable.
 */
using System;
using System.Windows.Forms;

namespace TorbeRo.Backup.Console.Controls.Pages
{
    public partial class WelcomeProxyPage : UserControl, IRefreshable
    {
        private bool m_realAccountsIsEmpty;
        internal UserControl CurrentPage;

        public WelcomeProxyPage(bool a_forced)
        {
            InitializeComponent();
            initializePage(a_forced);
        }

        /// <summary>
        /// Replaces the welcome page with the overview page when no account was present before.
        /// </summary>
        public void ReloadPage()
        {
            if (m_realAccountsIsEmpty)
                initializePage(false);
        }

        private void initializePage(bool a_emulateAccountNotAdded)
        {
            if (a_emulateAccountNotAdded)
            {
                // Which welcome variant appears depends on the product type: the SQL product gets
                // its own welcome page.
                CurrentPage = (!FeatureFlags.IsSQLProductType()) ?
                  (UserControl)new WelcomePage()
                  : (UserControl)new WelcomeSQLPage();
            }
            else
            {
                CurrentPage = new OverviewPage();
                ((OverviewPage)CurrentPage).SetOnUpdateEvent(this.OnHelpRequested);
            }

            welcomeProxyPanel.SuspendLayout();
            welcomeProxyPanel.Controls.Clear();
            welcomeProxyPanel.Controls.Add(CurrentPage);
            CurrentPage.Dock = DockStyle.Fill;
            welcomeProxyPanel.ResumeLayout();

            // The flag is written after the swap, so ReloadPage sees the state of the page
            // actually in the panel.
            m_realAccountsIsEmpty = a_emulateAccountNotAdded;
        }

        private EventHandler helpRequested;

        public void AddHelpRequested(EventHandler a_handler)
        {
            helpRequested += a_handler;
        }

        public void RemoveHelpRequested(EventHandler a_handler)
        {
            helpRequested -= a_handler;
        }

        private void OnHelpRequested(object a_sender, EventArgs a_e)
        {
            if (helpRequested != null)
                helpRequested(this, EventArgs.Empty);
        }

        #region IRefreshable Members

        public new void Refresh()
        {
            var render = CurrentPage as IRefreshable;
            if (render != null)
                render.Refresh();
        }

        #endregion
    }
}
