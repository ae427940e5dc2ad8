namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    public class AzureConnection : BaseConnection
    {
        public string AccountName { get; set; }
        public string SharedKey { get; set; }

        /// <summary>
        /// Account name, shared key and bucket must all be non-empty.
        /// </summary>
        public override bool IsValid()
        {
            return !string.IsNullOrEmpty(AccountName) && !string.IsNullOrEmpty(SharedKey) && !string.IsNullOrEmpty(Bucket);
        }
    }
}
