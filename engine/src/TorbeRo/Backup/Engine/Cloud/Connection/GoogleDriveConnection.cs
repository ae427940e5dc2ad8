using TorbeRo.Client.Options;

namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    /// <summary>
    /// A Google Drive account, signed in interactively (refresh token) or as a service account (e-mail and P12 key).
    /// </summary>
    public class GoogleDriveConnection : GoogleDriveBaseConnection
    {
        public GoogleOAuth20AppType OAuth20AppType { get; set; }
        public string ServiceAccountEMail { get; set; }
        public byte[] Key { get; set; }
        public string RefreshToken { get; set; }
        public string UserEMail { get; set; }

        public override bool IsValid()
        {
            if (OAuth20AppType == GoogleOAuth20AppType.PgsaApp)
            {
                return !string.IsNullOrEmpty(ServiceAccountEMail) && Key != null && Key.Length > 0;
            }
            return !string.IsNullOrEmpty(RefreshToken);
        }

        public override CloudServer CreateCloudInstance()
        {
            return new GoogleDriveAuthenticator(new GDocsSettings());
        }
    }
}
