namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    /// <summary>
    /// The interactive sign-in of a Google Drive account (see GoogleAuthenticator).
    /// </summary>
    public class GoogleDriveAuthenticator : GoogleAuthenticator
    {
        public GoogleDriveAuthenticator(GDocsSettings settings) : base(settings, "https://www.googleapis.com/auth/drive")
        {
        }
    }
}
