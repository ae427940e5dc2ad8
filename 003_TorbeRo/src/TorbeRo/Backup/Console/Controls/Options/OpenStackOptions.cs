using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Controls.Options
{
    /// <summary>
    /// An OpenStack Swift account: user name, API key, authentication service (Keystone with a tenant, or not),
    /// container and backup path.
    /// </summary>
    public class OpenStackOptions : CommonAccountOptions
    {
        private IContainer components;
        protected Label lblAccount;
        protected LinkLabel lnkProxySetting;
        protected SelectBucketAndPath selectBucketAndPath;
        protected Label lblUserName;
        protected TextBox txtUserName;
        protected Label lblApiKey;
        protected TextBox txtApiKey;
        protected Label lblAuthService;
        protected TextBox txtAuthService;
        protected CheckBox chkKeystoneAuthorization;
        protected TextBox txtTenant;
        protected CheckBox checkUseInternalUrl;

        public OpenStackOptions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The display name's label.
        /// </summary>
        protected Label lblName
        {
            // Another name for the base display-name label; both refer to one control.
            get { return lblDisplayName; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseConnection Connection
        {
            // Subclasses replace this getter; what they create must be an OpenStackConnection,
            // since every method here casts to it.
            get { return m_connection ?? (m_connection = new OpenStackConnection()); }
            set { m_connection = value; }
        }

        protected override void InitNewConnection()
        {
            // Does not call the base; the display name is filled here with the other fields.
            var connection = (OpenStackConnection)Connection;
            txtDisplayName.Text = connection.DisplayName;
            txtUserName.Text = connection.UserName;
            txtApiKey.Text = connection.ApiKey;
            txtAuthService.Text = connection.AuthService;
            chkKeystoneAuthorization.Checked = connection.UseKeystone;
            txtTenant.Text = connection.Tenant;
            // The tenant is editable only with Keystone on, but its text is loaded either way.
            txtTenant.Enabled = connection.UseKeystone;
            checkUseInternalUrl.Checked = connection.UseInternalUrl;
            selectBucketAndPath.InitConnection(connection);
        }

        protected override void SubscribeEvents()
        {
            // Does not call the base; the display name is hooked here, and every field, checkboxes
            // included, shares one handler.
            txtDisplayName.TextChanged += txtAccount_TextChanged;
            txtUserName.TextChanged += txtAccount_TextChanged;
            txtApiKey.TextChanged += txtAccount_TextChanged;
            txtAuthService.TextChanged += txtAccount_TextChanged;
            txtTenant.TextChanged += txtAccount_TextChanged;
            chkKeystoneAuthorization.CheckedChanged += txtAccount_TextChanged;
            checkUseInternalUrl.CheckedChanged += txtAccount_TextChanged;
        }

        protected override void UnsubscribeEvents()
        {
            // Must list exactly the handlers SubscribeEvents adds, or a later subscribe doubles
            // them.
            txtDisplayName.TextChanged -= txtAccount_TextChanged;
            txtUserName.TextChanged -= txtAccount_TextChanged;
            txtApiKey.TextChanged -= txtAccount_TextChanged;
            txtAuthService.TextChanged -= txtAccount_TextChanged;
            txtTenant.TextChanged -= txtAccount_TextChanged;
            chkKeystoneAuthorization.CheckedChanged -= txtAccount_TextChanged;
            checkUseInternalUrl.CheckedChanged -= txtAccount_TextChanged;
        }

        /// <summary>
        /// Copies every field into the connection.
        /// </summary>
        protected virtual void txtAccount_TextChanged(object sender, EventArgs e)
        {
            // Rewrites the whole connection on any single edit, so the fields and the connection
            // never drift apart.
            var connection = (OpenStackConnection)Connection;
            connection.DisplayName = txtDisplayName.Text.Trim();
            connection.UserName = txtUserName.Text.Trim();
            connection.ApiKey = txtApiKey.Text.Trim();
            connection.AuthService = txtAuthService.Text.Trim();
            connection.UseKeystone = chkKeystoneAuthorization.Checked;
            // Saved even with Keystone off, so turning Keystone back on keeps the earlier tenant.
            connection.Tenant = txtTenant.Text.Trim();
            connection.UseInternalUrl = checkUseInternalUrl.Checked;
            // The checkbox's CheckedChanged also lands here, which keeps the tenant box in step
            // with it.
            txtTenant.Enabled = chkKeystoneAuthorization.Checked;
            m_changed = true;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool IsValid
        {
            get
            {
                // Name checks run first, so a missing or taken name is reported before the account
                // fields.
                if (!base.IsValid)
                {
                    return false;
                }
                // The address may have been set while the events were off (a region pick).
                ((OpenStackConnection)Connection).AuthService = txtAuthService.Text.Trim();
                // The base cleared m_actionIfInvalid on passing, so this failure focuses no
                // control and shows one generic message.
                m_isValid = Connection.IsValid();
                if (!m_isValid)
                {
                    m_errorMessage = Properties.Resources.strAccountIsNotSpecified;
                }
                return m_isValid;
            }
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OpenStackOptions));
            lblAccount = new Label();
            lnkProxySetting = new LinkLabel();
            selectBucketAndPath = new SelectBucketAndPath();
            lblUserName = new Label();
            txtUserName = new TextBox();
            lblApiKey = new Label();
            txtApiKey = new TextBox();
            lblAuthService = new Label();
            txtAuthService = new TextBox();
            chkKeystoneAuthorization = new CheckBox();
            txtTenant = new TextBox();
            checkUseInternalUrl = new CheckBox();
            SuspendLayout();
            resources.ApplyResources(lblAccount, "lblAccount");
            lblAccount.Name = "lblAccount";
            resources.ApplyResources(lnkProxySetting, "lnkProxySetting");
            lnkProxySetting.Name = "lnkProxySetting";
            lnkProxySetting.LinkClicked += (sender, e) => { var options = new Dialogs.Options(); options.View(Dialogs.Options.OptionsPage.Proxy); options.ShowDialog(this); };
            resources.ApplyResources(selectBucketAndPath, "selectBucketAndPath");
            selectBucketAndPath.Name = "selectBucketAndPath";
            resources.ApplyResources(lblUserName, "lblUserName");
            lblUserName.Name = "lblUserName";
            resources.ApplyResources(txtUserName, "txtUserName");
            txtUserName.Name = "txtUserName";
            resources.ApplyResources(lblApiKey, "lblApiKey");
            lblApiKey.Name = "lblApiKey";
            resources.ApplyResources(txtApiKey, "txtApiKey");
            txtApiKey.Name = "txtApiKey";
            txtApiKey.UseSystemPasswordChar = true;
            resources.ApplyResources(lblAuthService, "lblAuthService");
            lblAuthService.Name = "lblAuthService";
            resources.ApplyResources(txtAuthService, "txtAuthService");
            txtAuthService.Name = "txtAuthService";
            resources.ApplyResources(chkKeystoneAuthorization, "chkKeystoneAuthorization");
            chkKeystoneAuthorization.Name = "chkKeystoneAuthorization";
            resources.ApplyResources(txtTenant, "txtTenant");
            txtTenant.Name = "txtTenant";
            resources.ApplyResources(checkUseInternalUrl, "checkUseInternalUrl");
            checkUseInternalUrl.Name = "checkUseInternalUrl";
            lnkImport.Visible = false;
            linkLabel.Visible = false;
            Controls.Add(lblAccount);
            Controls.Add(lnkProxySetting);
            Controls.Add(selectBucketAndPath);
            Controls.Add(lblUserName);
            Controls.Add(txtUserName);
            Controls.Add(lblApiKey);
            Controls.Add(txtApiKey);
            Controls.Add(lblAuthService);
            Controls.Add(txtAuthService);
            Controls.Add(chkKeystoneAuthorization);
            Controls.Add(txtTenant);
            Controls.Add(checkUseInternalUrl);
            resources.ApplyResources(this, "$this");
            Name = "OpenStackOptions";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
