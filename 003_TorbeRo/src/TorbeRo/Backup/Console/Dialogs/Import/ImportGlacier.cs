using System;
using System.Xml;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Dialogs.Import
{
    /// <summary>
    /// Imports the keys of an Amazon account from the other edition's settings (the Glacier page converts them).
    /// </summary>
    public class ImportGlacier : ImportSettings
    {
        protected override string freeVersionPath
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + AppStrings.G_PATH_ONLINE_FREE; }
        }

        protected override string proVersionPath
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + AppStrings.G_PATH_Online_PRO; }
        }

        protected override bool IsGoogleProduct(string CloudName)
        {
            return string.CompareOrdinal(CloudName, "Amazon Accounts Settings") == 0;
        }

        protected override BaseConnection CreateConnection(XmlDocument doc, XmlNode node, string ivString)
        {
            S3Connection connection = new S3Connection();
            XmlNode value = node.SelectSingleNode("DisplayName");
            connection.DisplayName = value == null ? null : value.InnerText;
            value = node.SelectSingleNode(AppStrings.NODE_ACCESS_KEY);
            connection.Key = value == null ? null : value.InnerText;
            value = node.SelectSingleNode(AppStrings.NODE_GOOGLE_SECRET);
            connection.SecretKey = value == null ? null : GetValue(doc, value.InnerText);
            return connection;
        }
    }
}
