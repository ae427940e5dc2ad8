namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    /// <summary>
    /// Declares no members; everything comes from S3CommonConnection.
    /// </summary>
    public class EasyStorageConnection : S3CommonConnection
    {
    }
}
