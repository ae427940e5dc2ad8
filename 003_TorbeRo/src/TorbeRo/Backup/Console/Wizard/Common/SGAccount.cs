/*
 * A wizard step that collects an account email and password, pre-fills them from the engine
 * settings, and lets the user pick a destination connection and set its virtual-disk drive
 * mapping. Edits in either text box go through onChanged into OnChanged, which recomputes IsValid,
 * enables or disables the destination combo and prefix control, passes the credentials to the
 * prefix control and empties the combo. Save and the combo's drop-down both pack the credentials
 * and the cached SGConnection list into a WorkerRequest and start the one shared BackgroundWorker.
 * While that worker is busy, IsValid stays false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Wizard.Base;
using TorbeRo.Backup.Console.Dialogs;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Console.Properties;
using System.Linq;

namespace TorbeRo.Backup.Console.Wizard.Common
{
    [System.Reflection.Obfuscation]
    public partial class SGAccount : WizardStep
    {
        /// <summary>
        /// Created on first use of Worker and shared by Save and the drop-down fetch;
        /// BackgroundWorker throws InvalidOperationException if RunWorkerAsync is called while it
        /// is still busy.
        /// </summary>
        private BackgroundWorker m_worker;
        /// <summary>
        /// Null until the virtual-disk link is first clicked; kept afterwards so
        /// ApplyVirtualDiskOptions can apply the choices made in it.
        /// </summary>
        VirtualDiskOptionsDialog m_virtualDiskOptionsDialog;

        List<SGConnection> m_connections = null;
        List<SGConnection> Connections
        {
            get
            {
                // Copies the SGConnection entries from the engine's account list once; the same
                // list instance then goes into every WorkerRequest, and later changes to the
                // settings' accounts are not picked up.
                if (m_connections == null)
                    m_connections = new List<SGConnection>(EngineSettings.Instance.Accounts.OfType<SGConnection>());
                return m_connections;
            }
        }

        public event EventHandler OnCompleted;

        public SGAccount()
        {
            InitializeComponent();

            // At design time the constructor stops after building the controls, so settings and
            // product resources are not read.
            if (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Designtime)
                return;

            Init();

            if (Product.Resources.SignUpEnabled)
            {
                prompt.Visible = true;
                // The publisher name is formatted into the strAccount text, and the prompt is
                // shown only when sign-up is enabled.
                prompt.PromptText = string.Format(Resources.strAccount, Product.Resources.ProductPublisher);
            }
        }

        public override bool IsValid
        {
            get
            {
                // check that all values are set
                if (String.IsNullOrEmpty(tbPassword.Text))
                    return false;

                if (String.IsNullOrEmpty(tbEmail.Text))
                    return false;

                // Reporting invalid while a request runs also keeps the combo and prefix control
                // disabled through OnChanged.
                if (Worker.IsBusy)
                    return false;

                return true;
            }
        }

        private BackgroundWorker Worker
        {
            get
            {
                if (m_worker == null)
                {
                    m_worker = new BackgroundWorker();
                    // Required for Cancel: BackgroundWorker.CancelAsync throws
                    // InvalidOperationException when cancellation support is off.
                    m_worker.WorkerSupportsCancellation = true;
                    m_worker.DoWork += m_worker_DoWork;
                    m_worker.RunWorkerCompleted += m_worker_RunWorkerCompleted;
                }

                return m_worker;
            }
        }

        public void ApplyVirtualDiskOptions()
        {
            // Does nothing if the user never opened the virtual-disk dialog; the service is
            // reloaded only when the dialog reports that a restart is needed.
            if (m_virtualDiskOptionsDialog == null)
                return;

            m_virtualDiskOptionsDialog.ApplyVirtualDiskSettings();
            if (m_virtualDiskOptionsDialog.NeedRestart)
                ErrorReporter.ReloadService();
        }

        private void Init()
        {
            // The handlers are detached while stored values are loaded, so the two assignments do
            // not each fire onChanged; the single OnChanged call below refreshes the state once. A
            // null setting becomes an empty string, which leaves IsValid false.
            tbPassword.TextChanged -= onChanged;
            tbEmail.TextChanged -= onChanged;

            //load settings
            tbEmail.Text = EngineSettings.Instance.MBSUser ?? string.Empty;
            tbPassword.Text = EngineSettings.Instance.MBSPassword ?? string.Empty;

            tbPassword.TextChanged += onChanged;
            tbEmail.TextChanged += onChanged;

            OnChanged();
        }

        private bool Check(out string message)
        {
            message = string.Empty;
            return true;
        }

        private void Switch(bool switcher)
        {
            this.Enabled = switcher;
        }

        protected override void OnChanged()
        {
            // Example: email filled in but password empty gives IsValid false, so both controls
            // are disabled, yet the prefix control still receives the typed text below.
            cmbDestination.Enabled = IsValid;
            sgAccountPrefixControl.Enabled = IsValid;

            sgAccountPrefixControl.UserName = tbEmail.Text;
            sgAccountPrefixControl.Password = tbPassword.Text;

            base.OnChanged();
        }

        private void onChanged(object sender, EventArgs e)
        {
            OnChanged();
            // After any credential change the combo is emptied, and because
            // cmbDestination_DropDown fetches only when the list is empty, the next drop-down asks
            // again with the new credentials.
            cmbDestination.Items.Clear();
        }

        private void lnkProxySetting_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            var options = new Options();
            options.View(Options.OptionsPage.Proxy);
            options.ShowDialog(this);
        }

        public void Save()
        {
            string message;
            if (!Check(out message))
            {
                MessageBox.Show(this, message, ErrorReporter.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The whole step is disabled so the credentials cannot be edited while the request
            // started below is using them.
            this.Switch(false);
            
            var param = new WorkerRequest();
            param.SetEmail(tbEmail.Text);
            param.SetPassword(tbPassword.Text);
            // Interactive is true for Save and false for the drop-down fetch, which tells the
            // shared worker which of the two requests it is handling.
            param.SetInteractive(true);
            param.SetConnections(this.Connections);

            Worker.RunWorkerAsync(param);

            // Called after the worker starts, so Worker.IsBusy is already true and IsValid
            // evaluates to false.
            OnChanged();
        }

        void m_worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        void m_worker_DoWork(object sender, DoWorkEventArgs e)
        {
        }

        public void Cancel()
        {
            // CancelAsync only sets CancellationPending; the work itself has to check that flag to
            // stop.
            if (Worker.IsBusy)
                Worker.CancelAsync();
        }

        void prompt_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        void linkAdvanced_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // A one-way switch: the destination controls appear and the link that revealed them is
            // hidden.
            sgAccountPrefixControl.Visible = true;
            lblDestination.Visible = true;
            cmbDestination.Visible = true;
            linkAdvanced.Visible = false;
        }

        void lnkChangePassword_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            var dialog = new ChangePassword {Email = tbEmail.Text, Password = tbPassword.Text};

            if (dialog.ShowDialog(this) != DialogResult.OK)
                return;

            // Only a confirmed dialog replaces the password, and setting the text fires onChanged,
            // which also empties the destination list.
            tbPassword.Text = dialog.Password;
        }

        void lnkForgetPassword_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            MessageBox.Show(this, Resources.strMsgPleaseContactYourStorageProvider, ErrorReporter.GetProductName());
        }

        void lnkVirtualDisk_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (m_virtualDiskOptionsDialog == null)
                m_virtualDiskOptionsDialog = new VirtualDiskOptionsDialog();
            
            // Settings are copied only when a real connection is selected; with the placeholder
            // string or no selection, the click just creates the dialog.
            if (cmbDestination.SelectedItem is ConnectionItem)
            {
                var connection = ((ConnectionItem)cmbDestination.SelectedItem).GetConnection();
                m_virtualDiskOptionsDialog.MappedDriveEnabled = connection.MappedDriveEnabled;
                m_virtualDiskOptionsDialog.MappedDriveLetter = connection.MappedDriveLetter;

            
                if (m_virtualDiskOptionsDialog.ShowDialog(this) != DialogResult.OK)
                    return;

                // Reached only on OK, so cancelling the dialog leaves the connection's drive
                // mapping unchanged.
                connection.MappedDriveEnabled = m_virtualDiskOptionsDialog.MappedDriveEnabled;
                connection.MappedDriveLetter = m_virtualDiskOptionsDialog.MappedDriveLetter;
            }
        }

        private void cmbDestination_DropDown(object sender, EventArgs e)
        {
            if (cmbDestination.Items.Count == 0)
            {
                // The placeholder makes the open list non-empty, so reopening it does not start a
                // second request until onChanged clears the items.
                cmbDestination.Items.Clear();
                cmbDestination.Items.Add(Resources.strRetrievingData);
                var param = new WorkerRequest();
                param.SetEmail(tbEmail.Text);
                param.SetPassword(tbPassword.Text);
                param.SetInteractive(false);
                param.SetConnections(this.Connections);

                Worker.RunWorkerAsync(param);
            }
        }

        /// <summary>
        /// Holds the arguments handed to the worker through RunWorkerAsync, which passes them on as
        /// DoWorkEventArgs.Argument.
        /// </summary>
        class WorkerRequest
        {
            private string m_email;
            private string m_password;
            private bool m_interactive;
            private List<SGConnection> m_connections;

            public string GetEmail()
            {
                return m_email;
            }

            public void SetEmail(string email)
            {
                m_email = email;
            }

            public string GetPassword()
            {
                return m_password;
            }

            public void SetPassword(string password)
            {
                m_password = password;
            }

            public bool GetInteractive()
            {
                return m_interactive;
            }

            public void SetInteractive(bool interactive)
            {
                m_interactive = interactive;
            }

            public List<SGConnection> GetConnections()
            {
                return m_connections;
            }

            public void SetConnections(List<SGConnection> connections)
            {
                m_connections = connections;
            }
        }

        class ConnectionFilter
        {
            private IEnumerable<SGConnection> m_connections;
            private bool m_includeAll;

            public IEnumerable<SGConnection> GetConnections()
            {
                return m_connections;
            }

            public void SetConnections(IEnumerable<SGConnection> connections)
            {
                m_connections = connections;
            }

            public bool GetIncludeAll()
            {
                return m_includeAll;
            }

            public void SetIncludeAll(bool includeAll)
            {
                m_includeAll = includeAll;
            }
        }

        /// <summary>
        /// Lets the combo show a connection's DisplayName through ToString while SelectedItem still
        /// returns the connection itself.
        /// </summary>
        class ConnectionItem
        {
            private SGConnection m_connection;

            public ConnectionItem(SGConnection connection)
            {
                SetConnection(connection);
            }

            public SGConnection GetConnection()
            {
                return m_connection;
            }

            private void SetConnection(SGConnection connection)
            {
                m_connection = connection;
            }

            public override string ToString()
            {
                return GetConnection().DisplayName;
            }
        }

        private void cmbDestination_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The placeholder string can also be selected; any selection that is not a
            // ConnectionItem clears the prefix control's connection.
            if (cmbDestination.SelectedItem is ConnectionItem)
            {
                sgAccountPrefixControl.Connection = (cmbDestination.SelectedItem as ConnectionItem).GetConnection();
            }
            else
            {
                sgAccountPrefixControl.Connection = null;
            }
        }
    }
}
