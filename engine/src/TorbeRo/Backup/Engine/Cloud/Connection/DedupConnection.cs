namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    /// <summary>
    /// A deduplicated repository: its metadata cache folder (Path) and the repository password.
    /// </summary>
    public class DedupConnection : BaseConnection
    {
        public string Path { get; set; }
        public string Password { get; set; }

        public override bool IsValid()
        {
            return !string.IsNullOrEmpty(Path) && !string.IsNullOrEmpty(Password);
        }
    }
}
