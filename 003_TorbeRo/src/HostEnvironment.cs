/*
 * Keeps one process-wide .NET Remoting client connection to the service's remote SQL Server
 * object. GetInstance lazily creates the singleton, registers a TCP or IPC client channel based on
 * the saved connection options, and connects. GetRemoteServer probes the proxy and reconnects once
 * on a socket error. WaitForConnection and ConnectInBackground retry until a connection attempt
 * succeeds, then raise the connected event for handlers added through AddConnected.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;

using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Remote;

public class HostEnvironment
{
    public delegate void ConnectAction();
    private static HostEnvironment _instance;

    private HostEnvironment()
    {
    }

    //Remote access to database
    private IRemoteMSSQLServer _remoteMSSQLServer;
    /// <summary>
    /// Set by TryConnect once a proxy is built, and cleared by GetRemoteServer on a socket error. A
    /// true value does not mean the service has answered.
    /// </summary>
    private bool _connected;
    private WellKnownClientTypeEntry _remoteDB;
    
    private event EventHandler OnAppConnected;
    /// <summary>
    /// Holds the delegate started by ConnectInBackground.
    /// </summary>
    private ConnectAction _currentConnectDelegate;

    public void AddConnected(EventHandler handler)
    {
        OnAppConnected += handler;
    }

    public void RemoveConnected(EventHandler handler)
    {
        OnAppConnected -= handler;
    }

    /// <summary>
    /// The first call also registers the channel, which itself connects. Later calls reconnect only
    /// when the last attempt failed or was reset.
    /// </summary>
    public static HostEnvironment GetInstance()
    {
        if (_instance == null)
        {
            _instance = new HostEnvironment();
            _instance.RegisterChannel();
        }

        if (!_instance.IsConnected())
            _instance.TryConnect();

        return _instance;
    }

    public bool IsConnected()
    {
        return _connected;
    }

    public IRemoteMSSQLServer GetRemoteServer()
    {
        // Allows two attempts: a socket error on the first resets the connection and retries, and
        // a socket error on the second is rethrown to the caller.
        int counter = 2;
        while (true)
        {
            counter--;
            try
            {
                _remoteMSSQLServer.GetRemoteCredentials();
                break;
            }
            catch (System.Net.Sockets.SocketException)
            {
                if (counter == 0) throw;
                _connected = false;
                TryConnect();
                continue;
            }
        }

        return _remoteMSSQLServer;
    }

    public void RegisterChannel()
    {
        if (AppOptionsStore.GetConnectionOptions().Channel == Localization.StringTable.TcpChannel())
        {
            BinaryClientFormatterSinkProvider clientProvider = new BinaryClientFormatterSinkProvider();
            BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
            // The Low filter level limits which types the server side of the channel will
            // deserialize.
            serverProvider.TypeFilterLevel = TypeFilterLevel.Low;

            System.Collections.Hashtable properties = new System.Collections.Hashtable();
            properties[Localization.StringTable.ChannelNameKey()] = EngineSettings.ServiceName;
            properties[Localization.StringTable.ChannelPortKey()] = 0;
            properties["rejectRemoteRequests"] = true;

            // 0 for port parameter means any port. 
            // It means that back events will use any other port to 
            // communicate with client; only calls from the local machine are accepted
            TcpChannel channel = new TcpChannel(properties, clientProvider, serverProvider);

            // Reached from GetInstance only when the singleton is first created.
            ChannelServices.RegisterChannel(channel, false);
        }
        else
        {
            BinaryClientFormatterSinkProvider clientProvider = new BinaryClientFormatterSinkProvider();
            System.Collections.Hashtable properties = new System.Collections.Hashtable();
            // IPC is used as a client channel only, with default properties.
            IpcClientChannel channel = new IpcClientChannel(properties, clientProvider);
            ChannelServices.RegisterChannel(channel, true);
        }

        TryConnect();
    }

    public bool TryConnect()
    {
        try
        {
            string remoteObjLocation;
            if (AppOptionsStore.GetConnectionOptions().Channel == Localization.StringTable.TcpChannel())
            {
                ErrorLogger.Write(String.Format(Localization.StringTable.TraceConnectingTcp(), AppOptionsStore.GetConnectionOptions().Port));

                // The options are saved before the TCP address is built from their port.
                AppOptionsStore.SaveConnectionOptions();
                remoteObjLocation = String.Format(Localization.StringTable.RemoteServerTcpUrl(), AppOptionsStore.GetConnectionOptions().Port, EngineSettings.ServiceName);
            }
            else
            {
                ErrorLogger.Write(Localization.StringTable.TraceConnectingLocal());
                remoteObjLocation = String.Format(Localization.StringTable.RemoteServerIpcUrl(), EngineSettings.ServiceName);
            }

            // register as client for remote object
            Type remoteDBType = typeof(IRemoteMSSQLServer);
            // The client type is registered only the first time; later attempts reuse that
            // registration and only build a new proxy.
            _remoteDB = RemotingConfiguration.IsWellKnownClientType(remoteDBType);
            if (_remoteDB == null)
                RemotingConfiguration.RegisterWellKnownClientType(new WellKnownClientTypeEntry(remoteDBType, remoteObjLocation));

            // GetObject builds a proxy without contacting the service, so a connection failure
            // shows up later, on the first call, such as the probe in GetRemoteServer.
            _remoteMSSQLServer = (IRemoteMSSQLServer)Activator.GetObject(remoteDBType, remoteObjLocation);

            _connected = true;
        }
        catch (Exception exc)
        {
            // Any failure is logged and reported as false, and _connected keeps its previous
            // value.
            ErrorLogger.WriteError(Localization.StringTable.TraceRemoteConnectError(), exc);
            return false;
        }

        return true;
    }

    public void WaitForConnection()
    {
        bool connected = false;

        do
        {
            connected = TryConnect();
            // Waits one second after each attempt, including the successful one, before raising
            // the event.
            System.Threading.Thread.Sleep(1000);

        } while (!connected);

        // The event is raised on the thread running this loop, which is a pool thread when the
        // loop was started from ConnectInBackground.
        if (OnAppConnected != null)
            OnAppConnected(this, EventArgs.Empty);
    }

    public void ConnectInBackground()
    {
        _currentConnectDelegate = new ConnectAction(WaitForConnection);
        // Starts WaitForConnection asynchronously without a callback or EndInvoke, so the
        // connected event is the only signal of success.
        _currentConnectDelegate.BeginInvoke(null, null);
    }
}
