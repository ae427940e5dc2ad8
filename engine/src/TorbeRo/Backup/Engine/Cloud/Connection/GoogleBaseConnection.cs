namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    /// <summary>
    /// Google Cloud Storage accounts.
    /// </summary>
    public abstract class GoogleBaseConnection : BaseConnection
    {
    }
}
