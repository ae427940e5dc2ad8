/*
 * Imports Google connection settings from XML, supplying the Google-specific parts of the
 * ImportSettings base: the two folders to read from, the product name that marks a Google entry,
 * and how one entry's child nodes become a GoogleConnection. The constructor only builds the
 * designer layout with the Google icon and resource texts.
 */
using System;
using System.ComponentModel;
using System.Xml;
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Base;
using TorbeRo.Base.Helpers;
using TorbeRo.Client.Options;

namespace TorbeRo.Backup.Console.Dialogs.Import
{
    public class ImportGoogleSettings : ImportSettings
    {
        #region Initialization

        public ImportGoogleSettings()
        {
            InitializeComponent();
        }

        #endregion

        protected override string freeVersionPath
        {
            // Both paths join the local application-data folder and a string constant by plain
            // concatenation, so the constant must supply any separator.
            get { return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + AppStrings.G_PATH_ONLINE_FREE; }
        }

        protected override string proVersionPath
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + AppStrings.G_PATH_Online_PRO; }
        }

        protected override bool IsGoogleProduct(string CloudName)
        {
            // Ordinal comparison, so the match is exact and case-sensitive.
            return string.CompareOrdinal(CloudName, "Google Accounts Settings") == 0;
        }

        protected override BaseConnection CreateConnection(XmlDocument doc, XmlNode node, string ivString)
        {
            // Every setting is optional: a missing node leaves the connection's default value.
            GoogleConnection connInfo = new GoogleConnection();
            XmlNode valueNode = node.SelectSingleNode(AppStrings.NODE_GOOGLE_SECRET);
            if (valueNode != null)
            {
                // Only the secret goes through GetValue; the other nodes are copied as raw text.
                connInfo.SecretKey = GetValue(doc, valueNode.InnerText);
            }

            valueNode = node.SelectSingleNode(AppStrings.NODE_IS_SSL);
            if (valueNode != null)
            {
                // bool.Parse accepts only true or false, in any case, and throws FormatException
                // for other text.
                connInfo.UseSSL = bool.Parse(valueNode.InnerText);
            }
         
            valueNode = node.SelectSingleNode(AppStrings.NODE_GOOGLE_AUTH_TYPE);
            GoogleAuthType gAuthType;
            // Case-insensitive; text that is neither a name nor a number leaves the default, while
            // numeric text is accepted even if it matches no defined value.
            if (valueNode != null && Enum.TryParse(valueNode.InnerText, true, out gAuthType))
            {
                connInfo.AuthType = gAuthType;
            }

            valueNode = node.SelectSingleNode(AppStrings.NODE_GOOGLE_OAUTH_20_APP_TYPE);
            GoogleOAuth20AppType authorizationAppType;
            if (valueNode != null && Enum.TryParse(valueNode.InnerText, true, out authorizationAppType))
            {
                connInfo.OAuth20AppType = authorizationAppType;
            }

            valueNode = node.SelectSingleNode(AppStrings.NODE_GOOGLE_PRIVATE_KEY);
            if (valueNode != null)
            {
                connInfo.PrivateKeyEncrypted = valueNode.InnerText;
            }

            valueNode = node.SelectSingleNode(AppStrings.NODE_GOOGLE_REFRESH_TOKEN);
            if (valueNode != null)
            {
                connInfo.RefreshTokenEncrypted = valueNode.InnerText;
            }

            valueNode = node.SelectSingleNode(AppStrings.NODE_GOOGLE_PROJECT_ID);
            if (valueNode != null)
            {
                connInfo.ProjectID = valueNode.InnerText;
            }

            valueNode = node.SelectSingleNode(AppStrings.NODE_ACCESS_KEY);
            if (valueNode != null)
            {
                // The access-key node holds the service account e-mail when the auth type read
                // above is the P12 service account, so the auth type node must be read before this
                // one.
                if (connInfo.AuthType == GoogleAuthType.ServiceAccountThroughP12Key)
                {
                    connInfo.ServiceAccountEMail = valueNode.InnerText;
                }
                else
                {
                    connInfo.AccessKey = valueNode.InnerText;
                }
            }

            return connInfo;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private IContainer components;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ImportGoogleSettings));
            ((ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox
            // 
            this.pictureBox.Image = Resources.google_32;
            // 
            // rbFromFreeware
            // 
            resources.ApplyResources(this.rbFromFreeware, "rbFromFreeware");
            // 
            // rbFromPRO
            // 
            resources.ApplyResources(this.rbFromPRO, "rbFromPRO");
            // 
            // ImportGoogleSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ImportGoogleSettings";
            ((ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
