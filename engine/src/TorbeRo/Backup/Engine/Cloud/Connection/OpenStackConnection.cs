namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    /// <summary>
    /// An OpenStack Swift storage: the user's API key at an authentication service, the container in Bucket.
    /// </summary>
    public class OpenStackConnection : BaseConnection
    {
        public string UserName { get; set; }
        public string ApiKey { get; set; }
        public string AuthService { get; set; }
        public string Tenant { get; set; }
        public bool UseKeystone { get; set; }
        public bool UseInternalUrl { get; set; }

        public override bool IsValid()
        {
            return !string.IsNullOrEmpty(UserName) && !string.IsNullOrEmpty(ApiKey) && !string.IsNullOrEmpty(AuthService) && !string.IsNullOrEmpty(Bucket);
        }
    }
}
