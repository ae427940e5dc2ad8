namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// A network share the runs map with its credentials.
    /// </summary>
    public class NetworkCredentialsSettings
    {
        public string Path { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// Unmaps the share; a share is reached by its path here, so nothing stays mapped.
        /// </summary>
        public void Disconnect()
        {
        }
    }
}
