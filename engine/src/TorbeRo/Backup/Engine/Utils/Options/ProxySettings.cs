using System.Net;

namespace TorbeRo.Backup.Engine.Utils.Options
{
    /// <summary>
    /// The proxy the engine's web requests go through: the system's, unless an address is set.
    /// </summary>
    public class ProxySettings
    {
        public string Address { get; set; }
        public int Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }

        public void SetCommonProxy()
        {
            // With no address, the system proxy is used and Port and the credentials are ignored.
            if (string.IsNullOrEmpty(Address))
            {
                WebRequest.DefaultWebProxy = WebRequest.GetSystemWebProxy();
                return;
            }
            WebProxy proxy = new WebProxy(Address, Port);
            if (!string.IsNullOrEmpty(UserName))
            {
                proxy.Credentials = new NetworkCredential(UserName, Password);
            }
            // DefaultWebProxy is process-wide, so this applies to every later request that uses
            // the default.
            WebRequest.DefaultWebProxy = proxy;
        }

        public void Initialize()
        {
            SetCommonProxy();
        }

    }
}
