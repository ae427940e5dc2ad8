namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    /// <summary>
    /// An Amazon Glacier account; Bucket holds the vault.
    /// </summary>
    public class GlacierConnection : BaseConnection
    {
        public string Key { get; set; }
        public string SecretKey { get; set; }
        public override bool IsRestoreLimitRequired { get { return true; } }

        public override bool IsValid()
        {
            return !string.IsNullOrEmpty(Key) && !string.IsNullOrEmpty(SecretKey) && !string.IsNullOrEmpty(Bucket);
        }
    }
}
