namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    /// <summary>
    /// The kinds of storage an account can be.
    /// </summary>
    public enum CloudType
    {
        Amazon_S3,
        Azure,
        Walrus,
        Scality,
        Google_Storage,
        FileSystem,
        S3Compatible_Cloud
    }
}
