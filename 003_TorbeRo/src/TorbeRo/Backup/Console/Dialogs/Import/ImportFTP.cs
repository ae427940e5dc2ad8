using System;
using System.Xml;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Dialogs.Import
{
    /// <summary>
    /// Imports an FTP account from the other edition's settings.
    /// </summary>
    public class ImportFTP : ImportSettings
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
            // True only for exactly "FTP Accounts Settings". The comparison is ordinal, so case
            // and spacing must match.
            return string.CompareOrdinal(CloudName, "FTP Accounts Settings") == 0;
        }

        protected override BaseConnection CreateConnection(XmlDocument doc, XmlNode node, string ivString)
        {
            FTPConnection connection = new FTPConnection();
            connection.DisplayName = Read(node, "DisplayName");
            connection.Server = Read(node, "Server");
            connection.Path = Read(node, "Path");
            connection.UserName = Read(node, "UserName");
            // Only the password goes through GetValue with the document; the other fields are
            // taken as stored.
            connection.Password = GetValue(doc, Read(node, "Password"));
            return connection;
        }
    }
}
