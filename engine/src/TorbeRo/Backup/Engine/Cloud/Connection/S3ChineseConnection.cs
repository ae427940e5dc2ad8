namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    /// <summary>
    /// Adds no members to S3Connection; only its type tells it apart.
    /// </summary>
    public class S3ChineseConnection : S3Connection
    {
    }
}
