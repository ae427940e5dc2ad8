namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    public class GoogleConnection : BaseConnection
    {
        public string AccessKey { get; set; }
        public string SecretKey { get; set; }
    }
}
