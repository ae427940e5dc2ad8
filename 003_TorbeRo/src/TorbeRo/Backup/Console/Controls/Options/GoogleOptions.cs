using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Dialogs.Import;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Controls.Options
{
    /// <summary>
    /// A Google Cloud Storage account with interoperable access keys; its settings can be imported from the other
    /// edition.
    /// </summary>
    public class GoogleOptions : S3Options
    {
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseConnection Connection
        {
            get { return m_connection ?? (m_connection = new GoogleConnection()); }
            set { m_connection = value; }
        }

        protected override void InitNewConnection()
        {
            var connection = (GoogleConnection)Connection;
            txtDisplayName.Text = connection.DisplayName;
            accountS3Settings.AccessKey = connection.AccessKey;
            accountS3Settings.SecretKey = connection.SecretKey;
            selectBucketAndPath.InitConnection(connection);
        }

        protected override void SaveAccountSettings(object sender, EventArgs e)
        {
            var connection = (GoogleConnection)Connection;
            connection.AccessKey = accountS3Settings.AccessKey;
            connection.SecretKey = accountS3Settings.SecretKey;
            m_changed = true;
        }

        protected override void OnImportLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            using (var dialog = new ImportGoogleSettings())
            {
                dialog.Init();
                if (dialog.ShowDialog(this) == DialogResult.OK && dialog.ImportedConnection != null)
                {
                    Connection = dialog.ImportedConnection;
                    PreInit();
                    m_changed = true;
                }
            }
        }
    }
}
