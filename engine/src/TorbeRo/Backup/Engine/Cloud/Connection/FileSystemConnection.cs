namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    /// <summary>
    /// A local or network folder used as storage.
    /// </summary>
    public class FileSystemConnection : BaseConnection
    {
        public string Path { get; set; }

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
