using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Controls.Options;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Dialogs
{
    /// <summary>
    /// Adds or edits a storage account: the providers of CloudProviderRegistry on the left (the visible ones; a
    /// disabled one cannot be chosen), the chosen provider's options page on the right. OK checks the page and
    /// saves the account in the engine settings.
    /// </summary>
    public class AccountDialog : BaseDialog
    {
        private ListView lvProviders;
        private Panel pnlPage;
        private SilentTabControl tabPage;
        private BaseOptions m_page;
        private CloudProviderRegistry.ProviderDescriptor m_descriptor;
        private BaseConnection m_editedAccount;

        /// <summary>
        /// A new account; the first enabled provider is chosen.
        /// </summary>
        public AccountDialog()
        {
            InitializeComponent();
            LoadProviders(null);
            // LoadProviders attaches OnProviderSelected last, so this selection shows the page.
            // With no enabled provider, no page exists and SaveAccount returns false.
            foreach (ListViewItem item in lvProviders.Items)
            {
                if (((CloudProviderRegistry.ProviderDescriptor)item.Tag).GetIsEnabled())
                {
                    item.Selected = true;
                    break;
                }
            }
        }

        /// <summary>
        /// A new account of that kind; a hidden provider is listed for it.
        /// </summary>
        public AccountDialog(CloudType cloudType)
        {
            InitializeComponent();
            foreach (CloudProviderRegistry.ProviderDescriptor descriptor in CloudProviderRegistry.GetDescriptorMap().Values)
            {
                if (descriptor.CloudType == cloudType)
                {
                    // The page is shown here directly, because the selection made inside
                    // LoadProviders happens before its handler is attached. If no descriptor has
                    // this CloudType, the dialog has neither a page nor a list.
                    ShowPage(descriptor, null);
                    LoadProviders(descriptor);
                    break;
                }
            }
        }

        /// <summary>
        /// Edits a copy of the account, which takes its place when saved.
        /// </summary>
        public AccountDialog(BaseConnection account)
        {
            InitializeComponent();
            m_editedAccount = account;
            // The map is keyed by connection type. An unregistered type throws
            // KeyNotFoundException.
            CloudProviderRegistry.ProviderDescriptor descriptor = CloudProviderRegistry.GetDescriptorMap()[account.GetType()];
            // The page edits a clone, so a cancelled dialog leaves the account as it was.
            // m_editedAccount only tells StoreAccount that this is an edit.
            ShowPage(descriptor, account.Clone());
            LoadProviders(descriptor);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BaseOptions Page
        {
            get { return m_page; }
        }

        /// <summary>
        /// The account the page edits.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BaseConnection Account
        {
            get
            {
                // Pages expose the connection either through IConnectionProvider or as
                // BaseOptionsWithVirtualDiskPrompt, checked in the same order as ShowPage. Any
                // other page gives null.
                var provider = m_page as IConnectionProvider;
                if (provider != null)
                {
                    return provider.Connection;
                }
                var page = m_page as BaseOptionsWithVirtualDiskPrompt;
                return page == null ? null : page.Connection;
            }
        }

        /// <summary>
        /// Lists the visible providers and the chosen one, selected; choosing another provider shows its page.
        /// </summary>
        private void LoadProviders(CloudProviderRegistry.ProviderDescriptor chosen)
        {
            List<CloudProviderRegistry.ProviderDescriptor> descriptors = new List<CloudProviderRegistry.ProviderDescriptor>();
            foreach (CloudProviderRegistry.ProviderDescriptor descriptor in CloudProviderRegistry.GetDescriptorMap().Values)
            {
                // The chosen provider is listed even when hidden, so its account can still be
                // shown and edited.
                if (descriptor.GetIsVisible() || descriptor == chosen)
                {
                    descriptors.Add(descriptor);
                }
            }
            descriptors.Sort((x, y) => CloudProviderRegistry.CompareProviders(x.CloudType, y.CloudType));

            // GetSmallIconIndex indexes into the GetSmallIcons array, so the images must be added
            // in that array's order.
            ImageList images = new ImageList();
            images.ImageSize = new System.Drawing.Size(16, 16);
            images.Images.AddRange(CloudProviderRegistry.GetSmallIcons());
            lvProviders.SmallImageList = images;
            foreach (CloudProviderRegistry.ProviderDescriptor descriptor in descriptors)
            {
                ListViewItem item = new ListViewItem(descriptor.ProviderName, descriptor.GetSmallIconIndex());
                item.Tag = descriptor;
                item.ToolTipText = descriptor.GetAccountLabel();
                if (!descriptor.GetIsEnabled())
                {
                    item.ForeColor = System.Drawing.SystemColors.GrayText;
                }
                lvProviders.Items.Add(item);
                // This runs before the handler below is attached, so loading never fires
                // OnProviderSelected. Each constructor calls LoadProviders once, so the handler is
                // attached once.
                item.Selected = descriptor == chosen;
            }
            lvProviders.SelectedIndexChanged += OnProviderSelected;
        }

        private void OnProviderSelected(object sender, EventArgs e)
        {
            if (lvProviders.SelectedItems.Count == 0)
            {
                return;
            }
            var descriptor = (CloudProviderRegistry.ProviderDescriptor)lvProviders.SelectedItems[0].Tag;
            // A greyed, disabled provider can be selected but shows no page. Reselecting the
            // current provider keeps its page and the edits on it.
            if (descriptor.GetIsEnabled() && descriptor != m_descriptor)
            {
                ShowPage(descriptor, null);
            }
        }

        /// <summary>
        /// Creates the provider's page and loads it with the account (or its new default).
        /// </summary>
        private void ShowPage(CloudProviderRegistry.ProviderDescriptor descriptor, BaseConnection account)
        {
            if (m_page != null)
            {
                // The old page leaves the panel and is disposed before its replacement is built.
                // Its unsaved edits are lost.
                pnlPage.Controls.Remove(m_page);
                m_page.Dispose();
            }
            m_descriptor = descriptor;
            // OptionsType needs a public parameterless constructor and must derive from
            // BaseOptions, or this throws.
            m_page = (BaseOptions)Activator.CreateInstance(descriptor.OptionsType);
            m_page.CustomTabControl = tabPage;
            m_page.TabPage = tabPage.TabPages[0];
            // The connection is set before PreInit and InitializeControls run. With null, the page
            // keeps whatever connection it creates itself.
            if (account != null)
            {
                var provider = m_page as IConnectionProvider;
                if (provider != null)
                {
                    provider.Connection = account;
                }
                else
                {
                    ((BaseOptionsWithVirtualDiskPrompt)m_page).Connection = account;
                }
            }
            m_page.PreInit();
            m_page.InitializeControls();
            m_page.Dock = DockStyle.Fill;
            pnlPage.Controls.Add(m_page);
            Text = descriptor.GetAccountLabel();
        }

        /// <summary>
        /// Checks the page and saves its account; false while the page has something to mend.
        /// </summary>
        public bool SaveAccount()
        {
            if (m_page == null)
            {
                return false;
            }
            if (!m_page.IsValid)
            {
                MessageBox.Show(this, m_page.ErrorMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                m_page.SetFocusToInvalidControl();
                return false;
            }
            // IsValid failures get a message and focus here. A false Validate shows nothing from
            // this method.
            if (!m_page.Validate())
            {
                return false;
            }
            // Returns true at once, so OK closes the dialog before the account is stored.
            // StoreAccount runs on completion, after the page's SaveCompleted, in subscription
            // order.
            if (m_page.IsSaveInBackground)
            {
                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += m_page.SaveInBackground;
                worker.RunWorkerCompleted += m_page.SaveCompleted;
                worker.RunWorkerCompleted += (sender, e) => StoreAccount();
                worker.RunWorkerAsync();
                return true;
            }
            StoreAccount();
            return true;
        }

        private void StoreAccount()
        {
            // CommonAccountOptions writes its own fields first, so Account is read after them.
            var common = m_page as CommonAccountOptions;
            if (common != null)
            {
                common.SaveAccount();
            }
            BaseConnection account = Account;
            EngineSettings.Instance.UpdateAccounts(account, true);
            EngineSettings.Save();
            // Only new accounts raise AccountAdded.
            if (m_editedAccount == null)
            {
                EngineSettings.RaiseAccountAdded(account);
            }
        }

        private void OnOK(object sender, EventArgs e)
        {
            // None keeps the dialog open after a refused save.
            DialogResult = SaveAccount() ? DialogResult.OK : DialogResult.None;
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AccountDialog));
            lvProviders = new ListView();
            pnlPage = new Panel();
            tabPage = new SilentTabControl();
            SuspendLayout();
            resources.ApplyResources(lvProviders, "lvProviders");
            lvProviders.Name = "lvProviders";
            lvProviders.View = View.List;
            lvProviders.MultiSelect = false;
            lvProviders.HideSelection = false;
            lvProviders.ShowItemToolTips = true;
            resources.ApplyResources(pnlPage, "pnlPage");
            pnlPage.Name = "pnlPage";
            pnlPage.AutoScroll = true;
            tabPage.Name = "tabPage";
            tabPage.Visible = false;
            tabPage.TabPages.Add("tabAccount", string.Empty);
            tabPage.TabPages.Add("tabVirtualDisk", string.Empty);
            // OK closes from its handler: Mono applies a button's DialogResult before the Click handlers, and a
            // refused OK could not keep the dialog open.
            btnOK.DialogResult = DialogResult.None;
            btnOK.Click += OnOK;
            foreach (Control control in new Control[] { ButtonsPanel, bottomLine, btnOK, btnCancel }) resources.ApplyResources(control, control.Name);
            Controls.Add(lvProviders);
            Controls.Add(pnlPage);
            Controls.Add(tabPage);
            resources.ApplyResources(this, "$this");
            Name = "AccountDialog";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
