namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    /// <summary>
    /// Signs a Google account in interactively: the sign-in request goes to the handler the console registered with
    /// AuthRegistry, and the tokens it brings back are handed to the settings' InteractiveAuthenticationProceeded.
    /// </summary>
    public class GoogleAuthenticator : CloudServer
    {
        public const string ClientId = "torbero-backup.apps.localhost";
        public const string ClientSecret = "torbero-backup-secret";

        private readonly GoogleSettings m_settings;
        private readonly string m_scope;

        public GoogleAuthenticator(GoogleSettings settings) : this(settings, "https://www.googleapis.com/auth/devstorage.read_write")
        {
        }

        protected GoogleAuthenticator(GoogleSettings settings, string scope) : base(settings)
        {
            m_settings = settings;
            m_scope = scope;
        }

        /// <summary>
        /// Runs the interactive sign-in and blocks until it ends (the console calls it right after subscribing to
        /// the settings' event). Without a registered handler, or when the sign-in gives no token, nothing is raised.
        /// </summary>
        public void Cancel(object state)
        {
            GoogleAuthRequest request = new GoogleAuthRequest { AuthorizationUrl = ClientId, DriveName = ClientSecret, Scopes = m_scope };
            AuthRegistry.Request(this, request);
            string[] token = request.AuthenticationToken;
            if (token != null && token.Length > 2 && !string.IsNullOrEmpty(token[1]))
            {
                m_settings.OnInteractiveAuthenticationProceeded(new AuthEventArgs(token[1], token[2]));
            }
        }
    }
}
