using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Dialogs.Import;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Client.Options;

namespace TorbeRo.Backup.Console.Controls.Options
{
    /// <summary>
    /// A Google Cloud Storage account with interoperable access keys, or a service account (e-mail and private key)
    /// in their place; its settings can be imported from the other edition.
    /// </summary>
    public class GoogleOptions : S3Options
    {
        private readonly Label lblServiceAccountEMail = new Label { Name = "lblServiceAccountEMail" };
        private readonly TextBox txtServiceAccountEMail = new TextBox { Name = "txtServiceAccountEMail" };
        private readonly Label lblPrivateKeySpecified = new Label { Name = "lblPrivateKeySpecified" };
        private readonly Label lblProjectID = new Label { Name = "lblProjectID" };
        private readonly TextBox txtProjectID = new TextBox { Name = "txtProjectID" };

        public GoogleOptions()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GoogleOptions));
            // Each control's Name doubles as its resource key, so text and placement come from the
            // resources under that name.
            foreach (Control control in new Control[] { lblServiceAccountEMail, txtServiceAccountEMail, lblPrivateKeySpecified, lblProjectID, txtProjectID })
            {
                resources.ApplyResources(control, control.Name);
                Controls.Add(control);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseConnection Connection
        {
            get { return m_connection ?? (m_connection = new GoogleConnection()); }
            set { m_connection = value; }
        }

        protected override void InitNewConnection()
        {
            // Replaces the base fill; the S3 key fields here hold the interoperable access and
            // secret keys.
            var connection = (GoogleConnection)Connection;
            txtDisplayName.Text = connection.DisplayName;
            accountS3Settings.AccessKey = connection.AccessKey;
            accountS3Settings.SecretKey = connection.SecretKey;
            // Only the P12 service-account mode swaps the key fields for the e-mail box; every
            // other type shows the keys.
            bool serviceAccount = connection.AuthType == GoogleAuthType.ServiceAccountThroughP12Key;
            accountS3Settings.Visible = !serviceAccount;
            lblServiceAccountEMail.Visible = txtServiceAccountEMail.Visible = serviceAccount;
            // Shown only when an encrypted key is stored; the key itself has no field on this
            // page.
            lblPrivateKeySpecified.Visible = serviceAccount && !string.IsNullOrEmpty(connection.PrivateKeyEncrypted);
            txtServiceAccountEMail.Text = connection.ServiceAccountEMail;
            txtProjectID.Text = connection.ProjectID;
            selectBucketAndPath.InitConnection(connection);
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            // Both extra boxes share SaveAccountSettings, which rewrites all four values on any
            // edit.
            txtServiceAccountEMail.TextChanged += SaveAccountSettings;
            txtProjectID.TextChanged += SaveAccountSettings;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            txtServiceAccountEMail.TextChanged -= SaveAccountSettings;
            txtProjectID.TextChanged -= SaveAccountSettings;
        }

        protected override void SaveAccountSettings(object sender, EventArgs e)
        {
            var connection = (GoogleConnection)Connection;
            // All four values are written whatever the auth type, so hidden fields keep what they
            // hold.
            connection.AccessKey = accountS3Settings.AccessKey;
            connection.SecretKey = accountS3Settings.SecretKey;
            // E-mail and project ID are trimmed; the keys go in as typed.
            connection.ServiceAccountEMail = txtServiceAccountEMail.Text.Trim();
            connection.ProjectID = txtProjectID.Text.Trim();
            m_changed = true;
        }

        protected override void OnImportLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            using (var dialog = new ImportGoogleSettings())
            {
                dialog.Init();
                // A cancelled dialog, or one returning no connection, leaves the current account
                // untouched.
                if (dialog.ShowDialog(this) == DialogResult.OK && dialog.ImportedConnection != null)
                {
                    // Replaced, not merged, and assigned before PreInit so that it runs with the
                    // imported connection in place.
                    Connection = dialog.ImportedConnection;
                    PreInit();
                    m_changed = true;
                }
            }
        }
    }
}
