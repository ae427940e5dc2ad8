using System.ComponentModel;
using System.Windows.Forms;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Dialogs
{
    /// <summary>
    /// The advanced settings of an account: its backup path (for a repository, its backup account path) and
    /// whether it uses SSL.
    /// </summary>
    public class AccountAdvancedSettings : BaseDialog
    {
        private Label lblBackupPath;
        private TextBox txtBackupPath;
        private CheckBox chkUseSSL;
        private BaseConnection m_connection;

        public AccountAdvancedSettings()
        {
            InitializeComponent();
        }

        public void InitConnection(BaseConnection connection)
        {
            m_connection = connection;
            UpdateStates();
        }

        public void Init(BaseConnection connection)
        {
            InitConnection(connection);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BaseConnection AccountConnection
        {
            set { InitConnection(value); }
        }

        /// <summary>
        /// Shows the connection's values; SSL only where the storage supports it.
        /// </summary>
        public void UpdateStates()
        {
            if (m_connection == null)
            {
                return;
            }
            txtBackupPath.Text = m_connection.BackupPath;
            chkUseSSL.Checked = m_connection.UseSSL;
            chkUseSSL.Enabled = m_connection.IsSupportSSL;
        }

        public new void Refresh()
        {
            UpdateStates();
        }

        /// <summary>
        /// A deduplicated repository keeps no SSL setting.
        /// </summary>
        public void SetDedupMode(bool dedup)
        {
            chkUseSSL.Visible = !dedup;
        }

        /// <summary>
        /// An account that stores backups directly (Google Drive) has no SSL choice of its own.
        /// </summary>
        public void SetBackupAccount(bool backupAccount)
        {
            chkUseSSL.Visible = !backupAccount;
        }

        /// <summary>
        /// Clears the values before a connection is loaded; showSsl brings the SSL choice back.
        /// </summary>
        public void Reset(bool showSsl)
        {
            txtBackupPath.Text = string.Empty;
            chkUseSSL.Checked = false;
            chkUseSSL.Visible = showSsl;
        }

        public string BackupPath
        {
            get { return txtBackupPath.Text.Trim(); }
        }

        public string BackupAccountPath
        {
            get { return BackupPath; }
        }

        public string TempPath
        {
            get { return BackupPath; }
        }

        public bool SSLProtocol()
        {
            return chkUseSSL.Checked;
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AccountAdvancedSettings));
            lblBackupPath = new Label();
            txtBackupPath = new TextBox();
            chkUseSSL = new CheckBox();
            SuspendLayout();
            resources.ApplyResources(lblBackupPath, "lblBackupPath");
            lblBackupPath.Name = "lblBackupPath";
            resources.ApplyResources(txtBackupPath, "txtBackupPath");
            txtBackupPath.Name = "txtBackupPath";
            resources.ApplyResources(chkUseSSL, "chkUseSSL");
            chkUseSSL.Name = "chkUseSSL";
            Controls.Add(lblBackupPath);
            Controls.Add(txtBackupPath);
            Controls.Add(chkUseSSL);
            resources.ApplyResources(this, "$this");
            Name = "AccountAdvancedSettings";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
