namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    /// <summary>
    /// Adds no members to FTPConnection; only its type tells it apart.
    /// </summary>
    public class SFTPConnection : FTPConnection
    {
    }
}
