namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    /// <summary>
    /// An S3-compatible storage reached at its own service point.
    /// </summary>
    public class S3CommonConnection : BaseConnection
    {
        public string Key { get; set; }
        public string SecretKey { get; set; }
        public string ServicePoint { get; set; }

        public override bool IsValid()
        {
            return !string.IsNullOrEmpty(Key) && !string.IsNullOrEmpty(SecretKey) && !string.IsNullOrEmpty(ServicePoint) && !string.IsNullOrEmpty(Bucket);
        }
    }
}
