using System;

namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    /// <summary>
    /// The credentials an interactive sign-in gave.
    /// </summary>
    public class AuthEventArgs : EventArgs
    {
        public class Credentials
        {
            public string RefreshToken;
            public string EMail;
        }

        private readonly Credentials m_credentials;

        /// <summary>
        /// Both values are stored as given; neither is checked.
        /// </summary>
        public AuthEventArgs(string refreshToken, string email)
        {
            m_credentials = new Credentials { RefreshToken = refreshToken, EMail = email };
        }

        /// <summary>
        /// Returns the same instance on every call, so changes to its fields are seen by all
        /// callers.
        /// </summary>
        public Credentials GetCredentials()
        {
            return m_credentials;
        }
    }
}
