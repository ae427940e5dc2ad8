/// <summary>
/// How the console reaches the backup service: the remoting channel ("tcp", else IPC) and, for
/// TCP, the port of the service on this machine.
/// </summary>
public class ConnectionOptions
{
    public string Channel { get; set; } = "tcp";
    public int Port { get; set; } = 9071;
}
