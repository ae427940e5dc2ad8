/*
 * Hosts the console's pages and shows one at a time in leftPanel. Outside the designer, the
 * constructor builds the welcome, backup, restore and storage pages up front and hooks each page's
 * Load to OnUiLoaded. It always registers the Google sign-in handler. The history page is built on
 * its first selection. SelectTab swaps the matching page into the panel and raises the tab-changed
 * event only when the tab differs from the current one. RefreshCurrentPage and OnAccountAdded
 * refresh pages in place, and the account handler marshals itself onto the UI thread through the
 * Invoke pass-through members.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using TorbeRo.Backup.Console.Controls.Pages;

using TorbeRo.Backup.Console.Controls.TabControl;

using TorbeRo.Backup.Engine;


namespace TorbeRo.Backup.Console.Controls
{
    public partial class MainControl : UserControl
    {
        /// <summary>
        /// The first four pages exist only when the constructor's runtime branch ran, so they stay
        /// null in the designer; historyPage is filled lazily by SelectTab.
        /// </summary>
        public BackupPlansPage backupPlansPage;
        public RestorePlansPage restorePlansPage;
        public VersionControl versionControlPage;
        public HistoryVirtualControl historyPage;
        public WelcomeProxyPage welcomePage;

        #region Construction and destruction

        public MainControl()
        {
            this.InitializeComponent();

            // LicenseManager reports Designtime while the Windows Forms designer builds the
            // control, so the designer creates no pages and never subscribes to the static engine
            // event.
            if (LicenseManager.CurrentContext.UsageMode != LicenseUsageMode.Designtime)
            {
                EngineSettings.AccountAdded += this.OnAccountAdded;
                // With zero accounts the welcome page starts on its first-run content; with one or
                // more it starts on the overview.
                welcomePage = new WelcomeProxyPage(Engine.EngineSettings.Instance.Accounts.Count == 0);
                welcomePage.AddHelpRequested(this.OnWelcomePageButtonClicked);
                // Every page's Load, and the control's own, goes to OnUiLoaded; only the first
                // call made before the UI is marked initialized does any work.
                welcomePage.Load += this.OnUiLoaded;
                backupPlansPage = new BackupPlansPage();
                backupPlansPage.Load += this.OnUiLoaded;
                restorePlansPage = new RestorePlansPage();
                restorePlansPage.Load += this.OnUiLoaded;
                versionControlPage = new VersionControl();
                versionControlPage.Load += this.OnUiLoaded;
                historyPage = null;
            }

            // This sits outside the designer check, so construction in either mode initializes the
            // app and registers the sign-in handler.
            AppInitializer.Initialize(true);
            // The delegate is cached in a static field, so every MainControl instance registers
            // the same delegate instance.
            if (s_googleInteractive == null)
                s_googleInteractive = new EventHandler<GoogleAuthRequest>(MainControl.interactiveAction);
            AuthRegistry.Register(s_googleInteractive);

        }

        #endregion

        #region Open online help

        /// <summary>
        /// Open online help
        /// </summary>
        public void OpenOnlineHelp()
        {
            this.OpenUrl(EngineSettings.OnlineHelpUrl);
        }

        public virtual void OpenUrl(string a_url)
        {
            BackgroundLauncher.LaunchInBackground(a_url);
        }

        #endregion

        private void SetLeftPanel(System.Windows.Forms.Control a_control)
        {
            try
            {
                // The swap is skipped when the page is already shown, so reselecting a tab leaves
                // layout and focus untouched.
                if (leftPanel.Controls.Count == 0 || leftPanel.Controls[0] != a_control)
                {
                    leftPanel.SuspendLayout();
                    // Clear detaches the previous page without disposing it, so the same instance
                    // can be put back later.
                    leftPanel.Controls.Clear();
                    leftPanel.Controls.Add(a_control);
                    a_control.Dock = DockStyle.Fill;
                    leftPanel.ResumeLayout();
                    leftPanel.Focus();
                    a_control.Focus();
                }
            }
            catch (Exception ex)
            {
                // An error during the swap is logged rather than thrown, so SelectTab still goes
                // on to update the selected tab.
                ErrorLogger.error(TorbeRo.Backup.Console.Properties.Resources.strCorruptedXMLSettings, ex);
            }
        }

        /// <summary>
        /// Holds the enum's default value until the first SelectTab; SelectTab sets it only after
        /// the panel has been changed.
        /// </summary>
        protected MainControlTab m_selectedTab;
        /// <summary>
        /// Current selected tab
        /// </summary>
        public MainControlTab SelectedTab
        {
            get { return m_selectedTab; }
        }

        /// <summary>
        /// Selects tab.
        /// </summary>
        /// <param name="a_selectedTab">
        /// New selected tab.
        /// </param>
        public virtual void SelectTab(MainControlTab a_selectedTab)
        {
            // Any value without its own case, Welcome included, shows the welcome page.
            switch (a_selectedTab)
            {
                case MainControlTab.BackupPlans:
                    SetLeftPanel(this.backupPlansPage);
                    break;
                case MainControlTab.RestorePlans:
                    SetLeftPanel(this.restorePlansPage);
                    break;
                case MainControlTab.Storage:
                    SetLeftPanel(this.versionControlPage);
                    break;
                case MainControlTab.History:
                    // Once History has been selected, the page is kept for later selections, and
                    // RefreshCurrentPage can rely on it existing while History is current.
                    if (historyPage == null)
                    {
                        historyPage = new HistoryVirtualControl();
                    }
                    SetLeftPanel(historyPage);
                    break;
                default:
                    SetLeftPanel(this.welcomePage);
                    break;
            }
            // The panel is set on every call, but the event fires only on a change. For example,
            // selecting BackupPlans twice raises the event once.
            if (m_selectedTab != a_selectedTab)
            {
                m_selectedTab = a_selectedTab;
                this.RaiseSelectedTabChanged(a_selectedTab);
            }
        }

        #region Events

        #region OnSelectedTabChanged

        private EventHandler<MainControlTabEventArgs> selectedTabChanged;

        /// <summary>
        /// Subscribes to the selected tab change
        /// </summary>
        public void AddSelectedTabChanged(EventHandler<MainControlTabEventArgs> a_handler)
        {
            this.selectedTabChanged += a_handler;
        }

        public void RemoveSelectedTabChanged(EventHandler<MainControlTabEventArgs> a_handler)
        {
            this.selectedTabChanged -= a_handler;
        }

        protected void RaiseSelectedTabChanged(MainControlTab a_selectedTab)
        {
            // With no subscribers the delegate is null, so the check prevents a
            // NullReferenceException.
            if (selectedTabChanged != null)
            {
                selectedTabChanged(this, new MainControlTabEventArgs(a_selectedTab));
            }
        }
        #endregion

        #endregion

        public void RefreshCurrentPage()
        {
            // Values outside these five cases refresh nothing.
            switch (m_selectedTab)
            {
                case MainControlTab.Welcome: welcomePage.Refresh(); break;
                case MainControlTab.BackupPlans: backupPlansPage.Refresh(); break;
                case MainControlTab.RestorePlans: restorePlansPage.Refresh(); break;
                // WebNode is cleared before the storage page refreshes, the same order
                // OnAccountAdded uses.
                case MainControlTab.Storage: ClearVersionStack(); versionControlPage.Refresh(); break;
                case MainControlTab.History: historyPage.Refresh(); break;
            }
        }

        /// <summary>
        /// Discards online version of Version Control Page
        /// </summary>
        public void ClearVersionStack()
        {
            this.versionControlPage.WebNode = null;
        }

        private void OnAccountAdded(object sender, EventArgs e)
        {
            // Nothing happens while the account list is empty.
            if (EngineSettings.Instance.Accounts.Count > 0)
            {
                if (this.InvokeRequired)
                {
                    // Re-enters this handler on the UI thread with the same arguments, where the
                    // count is checked again.
                    this.Invoke(new EventHandler(this.OnAccountAdded), new object[] { sender, e });
                }
                else
                {
                    // ReloadPage switches to the overview only if the welcome page was still
                    // showing its no-account content.
                    this.welcomePage.ReloadPage();
                    // The storage page reads the accounts again, the new one among them.
                    this.ClearVersionStack();
                    this.versionControlPage.Refresh();
                }
            }
        }

        private void OnWelcomePageButtonClicked(object a_sender, EventArgs a_e)
        {
            this.OpenOnlineHelp();
        }

        /// <summary>
        /// Disables or enables main console form.
        /// </summary>
        /// <param name="aEnable">
        /// True to enable, false to disable main form.
        /// </param>
        public virtual void SetParentEnabled(bool aEnable)
        {
            // When the console form has no parent, nothing is enabled or disabled.
            if (ErrorReporter.ConsoleForm().Parent == null)
                return;
            ErrorReporter.ConsoleForm().Parent.Enabled = aEnable;
        }

        #region Invocation

        /// <summary>
        /// These members hide Control's members of the same name and pass straight through to them;
        /// being virtual, they can be overridden in a subclass.
        /// </summary>
        public virtual Boolean InvokeRequired
        {
            get { return base.InvokeRequired; }
        }

        public virtual Object InvokeDelegate(Delegate method)
        {
            return base.Invoke(method);
        }

        public virtual Object Invoke(Delegate method, params Object[] args)
        {
            return base.Invoke(method, args);
        }

        public virtual IWin32Window Owner
        {
            get { return this; }
        }


        #endregion

        protected void OnUiLoaded(object sender, EventArgs e)
        {
            // Once the engine reports the UI as initialized, later Load events return at once, so
            // the wait is released by the first load that finds it unset.
            if (EngineSettings.IsUIInitialized())
                return;

            try
            {
                EngineSettings.UIInitWaitNoMoreRequired();
            }
            catch (Exception ex)
            {
                // A failure is logged with the corrupted-settings resource text instead of
                // escaping from the Load handler.
                ErrorLogger.error(TorbeRo.Backup.Console.Properties.Resources.strCorruptedXMLSettings, ex);
            }
        }
    }
}
