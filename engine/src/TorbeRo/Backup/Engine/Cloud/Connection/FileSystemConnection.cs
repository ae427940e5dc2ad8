namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    /// <summary>
    /// A local or network folder used as storage.
    /// </summary>
    public class FileSystemConnection : BaseConnection
    {
        /// <summary>The folder: the Bucket the storage is kept in.</summary>
        public string Path { get { return Bucket; } set { Bucket = value; } }

        public override bool IsSupportSSL
        {
            get { return false; }
        }

        public override bool IsValid()
        {
            return !string.IsNullOrEmpty(Path);
        }
    }
}
