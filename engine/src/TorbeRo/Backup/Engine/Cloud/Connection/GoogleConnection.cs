using TorbeRo.Client.Options;

namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    /// <summary>
    /// A Google Cloud Storage account: interoperable access keys, an interactive sign-in or a service account.
    /// </summary>
    public class GoogleConnection : GoogleBaseConnection
    {
        public string AccessKey { get; set; }
        public string SecretKey { get; set; }
        public GoogleAuthType AuthType { get; set; }
        public GoogleOAuth20AppType OAuth20AppType { get; set; }
        public string PrivateKeyEncrypted { get; set; }
        public string RefreshTokenEncrypted { get; set; }
        public string ProjectID { get; set; }
        public string ServiceAccountEMail { get; set; }
        public string RefreshToken { get; set; }
        public string UserEMail { get; set; }

        /// <summary>
        /// Each auth type checks only its own fields; any type other than the two named falls back
        /// to the access key pair.
        /// </summary>
        public override bool IsValid()
        {
            if (AuthType == GoogleAuthType.ServiceAccountThroughP12Key)
            {
                return !string.IsNullOrEmpty(ServiceAccountEMail) && !string.IsNullOrEmpty(PrivateKeyEncrypted);
            }
            if (AuthType == GoogleAuthType.OAuth20)
            {
                // Either the plain or the encrypted refresh token is enough.
                return !string.IsNullOrEmpty(RefreshToken) || !string.IsNullOrEmpty(RefreshTokenEncrypted);
            }
            return !string.IsNullOrEmpty(AccessKey) && !string.IsNullOrEmpty(SecretKey);
        }

        /// <summary>
        /// Each call builds a new authenticator with default GoogleSettings.
        /// </summary>
        public override CloudServer CreateCloudInstance()
        {
            return new GoogleAuthenticator(new GoogleSettings());
        }
    }
}
