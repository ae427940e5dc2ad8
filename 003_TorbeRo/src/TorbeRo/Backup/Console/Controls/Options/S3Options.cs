using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Controls.Options
{
    /// <summary>
    /// An Amazon S3 account: display name, keys, bucket and backup path. Pages of other kinds with keys and a
    /// bucket override InitNewConnection and SaveAccountSettings for their connection's fields.
    /// </summary>
    public class S3Options : CommonAccountOptions
    {
        private IContainer components;
        protected Prompt prompt;
        protected Label lblAccount;
        protected AccountS3Settings accountS3Settings;
        protected SelectBucketAndPath selectBucketAndPath;

        public S3Options()
        {
            InitializeComponent();
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseConnection Connection
        {
            get { return m_connection ?? (m_connection = new S3Connection()); }
            set { m_connection = value; }
        }

        protected override void InitNewConnection()
        {
            var connection = (S3CommonConnection)Connection;
            txtDisplayName.Text = connection.DisplayName;
            accountS3Settings.AccessKey = connection.Key;
            accountS3Settings.SecretKey = connection.SecretKey;
            selectBucketAndPath.InitConnection(connection);
        }

        protected override void SubscribeEvents()
        {
            accountS3Settings.Changed += SaveAccountSettings;
            txtDisplayName.TextChanged += OnDisplayNameChanged;
        }

        protected override void UnsubscribeEvents()
        {
            accountS3Settings.Changed -= SaveAccountSettings;
            txtDisplayName.TextChanged -= OnDisplayNameChanged;
        }

        private void OnDisplayNameChanged(object sender, EventArgs e)
        {
            Connection.DisplayName = txtDisplayName.Text.Trim();
            m_changed = true;
        }

        protected virtual void SaveAccountSettings(object sender, EventArgs e)
        {
            var connection = (S3CommonConnection)Connection;
            connection.Key = accountS3Settings.AccessKey;
            connection.SecretKey = accountS3Settings.SecretKey;
            m_changed = true;
        }

        /// <summary>
        /// Valid when the display name is and the account holds what its storage needs.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool IsValid
        {
            get
            {
                if (!base.IsValid)
                {
                    return false;
                }
                m_isValid = Connection.IsValid();
                if (!m_isValid)
                {
                    m_errorMessage = Properties.Resources.strAccountIsNotSpecified;
                }
                return m_isValid;
            }
        }

        protected virtual void prompt_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        protected virtual void OnImportLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(S3Options));
            prompt = new Prompt();
            lblAccount = new Label();
            accountS3Settings = new AccountS3Settings();
            selectBucketAndPath = new SelectBucketAndPath();
            SuspendLayout();
            resources.ApplyResources(prompt, "prompt");
            prompt.Name = "prompt";
            prompt.BorderStyle = BorderStyle.FixedSingle;
            prompt.LinkClicked += prompt_LinkClicked;
            resources.ApplyResources(lblAccount, "lblAccount");
            lblAccount.Name = "lblAccount";
            resources.ApplyResources(accountS3Settings, "accountS3Settings");
            accountS3Settings.Name = "accountS3Settings";
            resources.ApplyResources(selectBucketAndPath, "selectBucketAndPath");
            selectBucketAndPath.Name = "selectBucketAndPath";
            lnkImport.LinkClicked += OnImportLinkClicked;
            linkLabel.Visible = false;
            Controls.Add(prompt);
            Controls.Add(lblAccount);
            Controls.Add(accountS3Settings);
            Controls.Add(selectBucketAndPath);
            resources.ApplyResources(this, "$this");
            Name = "S3Options";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
