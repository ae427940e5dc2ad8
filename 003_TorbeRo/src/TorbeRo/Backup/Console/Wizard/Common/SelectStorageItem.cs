using System;
using System.Windows.Forms;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Wizard.Common
{
    /// <summary>
    /// One storage provider on the storage page: chosen with its radio button, with the registered accounts of
    /// the provider to choose from.
    /// </summary>
    public class SelectStorageItem : UserControl
    {
        private readonly RadioButton rbProvider = new RadioButton { Name = "rbProvider" };
        private readonly ComboBox cmbAccounts = new ComboBox { Name = "cmbAccounts", DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "DisplayName" };
        private readonly Label lblNoAccount = new Label { Name = "lblNoAccount", Text = "No account registered" };
        private Type connectionType;

        public event EventHandler OnChanged;
        /// <summary>
        /// OnWaChanged is raised when the chosen account changes; OnChanged only when the radio
        /// button changes.
        /// </summary>
        public event EventHandler OnWaChanged;

        public SelectStorageItem()
        {
            Height = 28;
            rbProvider.SetBounds(4, 3, 200, 22);
            cmbAccounts.SetBounds(210, 3, 240, 22);
            lblNoAccount.SetBounds(210, 6, 240, 20);
            Controls.AddRange(new Control[] { rbProvider, cmbAccounts, lblNoAccount });
            rbProvider.CheckedChanged += (s, e) => { if (OnChanged != null) OnChanged(this, EventArgs.Empty); };
            cmbAccounts.SelectedIndexChanged += (s, e) => { if (OnWaChanged != null) OnWaChanged(this, EventArgs.Empty); };
        }

        public int Priority { get; private set; }

        public CloudType Cloud { get; private set; }

        public void Init(CloudProviderRegistry.ProviderDescriptor descriptor)
        {
            Name = descriptor.CloudType.ToString();
            Cloud = descriptor.CloudType;
            connectionType = descriptor.ConnectionType;
            rbProvider.Text = descriptor.ProviderName;
            LoadAccounts();
        }

        private void LoadAccounts()
        {
            cmbAccounts.Items.Clear();
            foreach (BaseConnection account in EngineSettings.Instance.Accounts)
                if (account.GetType() == connectionType)
                    cmbAccounts.Items.Add(account);
            // Priority is 1 when the provider has at least one account, otherwise 0.
            Priority = cmbAccounts.Items.Count > 0 ? 1 : 0;
            if (cmbAccounts.Items.Count > 0)
                cmbAccounts.SelectedIndex = 0;
        }

        public void UpdateControlVisibility()
        {
            // Reloads so that accounts registered since Init appear; the label replaces the list
            // when there are none.
            LoadAccounts();
            cmbAccounts.Visible = cmbAccounts.Items.Count > 0;
            lblNoAccount.Visible = !cmbAccounts.Visible;
        }

        public bool IsSelected()
        {
            return rbProvider.Checked;
        }

        public void Select(bool value)
        {
            rbProvider.Checked = value;
        }

        public BaseConnection Connection
        {
            get { return cmbAccounts.SelectedItem as BaseConnection; }
            set
            {
                // Matched by ID, not by reference, since the given object may be another instance.
                // With no match the selection stays as it was.
                foreach (BaseConnection account in cmbAccounts.Items)
                    if (account.ID == value.ID)
                        cmbAccounts.SelectedItem = account;
            }
        }

        /// <summary>
        /// Chosen and with an account to back up to.
        /// </summary>
        public bool IsValid()
        {
            // Both a chosen provider and a selected account are needed.
            return IsSelected() && Connection != null;
        }
    }
}
