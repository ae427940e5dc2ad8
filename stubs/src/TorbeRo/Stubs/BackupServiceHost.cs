// Stands in for the backup service (another program of the product) as the console reaches it over .NET Remoting:
// a TCP server on this machine that publishes IRemoteMSSQLServer under the service's name; it answers with the
// account the service runs as (WindowsServiceManager's record).
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using TorbeRo.Backup.Engine.Remote;

namespace TorbeRo.Stubs
{
    public class BackupServiceHost : MarshalByRefObject, IRemoteMSSQLServer
    {
        /// <summary>
        /// Serves IRemoteMSSQLServer at tcp://localhost:port/serviceName in this process.
        /// </summary>
        public static void Start(int port, string serviceName)
        {
            Hashtable properties = new Hashtable { { "name", "BackupServiceHost" }, { "port", port }, { "rejectRemoteRequests", true } };
            ChannelServices.RegisterChannel(new TcpServerChannel(properties, null), false);
            RemotingServices.Marshal(new BackupServiceHost(), serviceName, typeof(IRemoteMSSQLServer));
        }

        public string GetRemoteCredentials()
        {
            return WindowsServiceManager.GetService().Account;
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
