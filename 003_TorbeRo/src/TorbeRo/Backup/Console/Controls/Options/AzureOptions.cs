using System;
using System.ComponentModel;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Controls.Options
{
    /// <summary>
    /// An Azure storage account: account name and shared key in the key fields, the container as bucket.
    /// </summary>
    public class AzureOptions : S3Options
    {
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseConnection Connection
        {
            // Created on first read, so a page with no assigned connection edits a new Azure
            // account.
            get { return m_connection ?? (m_connection = new AzureConnection()); }
            set { m_connection = value; }
        }

        protected override void InitNewConnection()
        {
            // Assumes an AzureConnection; any other type assigned through the setter throws here.
            var connection = (AzureConnection)Connection;
            txtDisplayName.Text = connection.DisplayName;
            // The S3 key fields carry the account name and the shared key.
            accountS3Settings.AccessKey = connection.AccountName;
            accountS3Settings.SecretKey = connection.SharedKey;
            selectBucketAndPath.InitConnection(connection);
        }

        protected override void SaveAccountSettings(object sender, EventArgs e)
        {
            var connection = (AzureConnection)Connection;
            connection.AccountName = accountS3Settings.AccessKey;
            connection.SharedKey = accountS3Settings.SecretKey;
            m_changed = true;
        }
    }
}
