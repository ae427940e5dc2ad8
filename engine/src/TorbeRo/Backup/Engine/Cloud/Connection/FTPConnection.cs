namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    /// <summary>
    /// An FTP server; an empty user name signs in anonymously.
    /// </summary>
    public class FTPConnection : BaseConnection
    {
        public string Path { get; set; }
        public string Server { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool KeepAlive { get; set; }
        public bool UsePassive { get; set; }

        public override bool IsValid()
        {
            return !string.IsNullOrEmpty(Server);
        }
    }
}
