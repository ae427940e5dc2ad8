namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    /// <summary>
    /// The product's own storage gateway: an S3-compatible account with its folder on the gateway.
    /// </summary>
    public class SGConnection : S3CommonConnection
    {
        public string SGFolderPath { get; set; }

        // The drive the account is mapped to.
        public bool MappedDriveEnabled { get; set; }
        public string MappedDriveLetter { get; set; }
    }
}
