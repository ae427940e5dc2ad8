namespace TorbeRo.Backup.Engine.Remote
{
    /// <summary>
    /// What the console asks of the backup service over .NET Remoting to reach SQL Server with the
    /// service's Windows account (see BackupServiceHost for the stand-in that answers it).
    /// </summary>
    public interface IRemoteMSSQLServer
    {
        /// <summary>
        /// The Windows account the service reaches SQL Server with.
        /// </summary>
        string GetRemoteCredentials();
    }
}
