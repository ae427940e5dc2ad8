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
            // This is plain concatenation with no separator, so the AppStrings path must begin
            // with one.
            get { return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + AppStrings.G_PATH_ONLINE_FREE; }
        }

        protected override string proVersionPath
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + AppStrings.G_PATH_Online_PRO; }
        }

        protected override bool IsGoogleProduct(string CloudName)
        {
            // True only for exactly "Amazon Accounts Settings", compared ordinally.
            return string.CompareOrdinal(CloudName, "Amazon Accounts Settings") == 0;
        }

        protected override BaseConnection CreateConnection(XmlDocument doc, XmlNode node, string ivString)
        {
            // This builds an S3Connection; it is not converted here.
            S3Connection connection = new S3Connection();
            connection.DisplayName = Read(node, "DisplayName");
            connection.Key = Read(node, AppStrings.NODE_ACCESS_KEY);
            // Only the secret goes through GetValue; the access key is taken as stored.
            connection.SecretKey = GetValue(doc, Read(node, AppStrings.NODE_GOOGLE_SECRET));
            return connection;
        }
    }
}
