using TorbeRo.Backup.Engine.Remote;

/// <summary>
/// The log-on to a SQL Server instance as the Windows account of the backup service, reached through its remote server.
/// </summary>
public class WindowsAuthentication : SqlAuthentication
{
    public WindowsAuthentication(string server, IRemoteMSSQLServer remoteServer) : base(server)
    {
        RemoteServer = remoteServer;
    }

    public IRemoteMSSQLServer RemoteServer { get; private set; }
}
