namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    /// <summary>
    /// Google Drive accounts.
    /// </summary>
    public abstract class GoogleDriveBaseConnection : BaseConnection
    {
    }
}
