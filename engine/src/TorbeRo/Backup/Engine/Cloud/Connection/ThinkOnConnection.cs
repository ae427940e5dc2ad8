namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    /// <summary>
    /// Adds no members to S3CommonConnection; only its type tells it apart.
    /// </summary>
    public class ThinkOnConnection : S3CommonConnection
    {
    }
}
