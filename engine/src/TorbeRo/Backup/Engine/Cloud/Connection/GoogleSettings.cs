using System;

namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    /// <summary>
    /// The settings of a Google Cloud Storage client; tells when an interactive sign-in has given credentials.
    /// </summary>
    public class GoogleSettings
    {
        public event EventHandler<EventArgs> InteractiveAuthenticationProceeded;

        public void OnInteractiveAuthenticationProceeded(AuthEventArgs args)
        {
            if (InteractiveAuthenticationProceeded != null)
            {
                InteractiveAuthenticationProceeded(this, args);
            }
        }
    }
}
