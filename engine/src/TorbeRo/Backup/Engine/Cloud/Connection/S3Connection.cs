namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    public class S3Connection : S3CommonConnection
    {
    }
}
