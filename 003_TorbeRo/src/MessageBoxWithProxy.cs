using System.Windows.Forms;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Utils.Options;

/// <summary>
/// An error box for a failed web request that names the proxy the requests go through.
/// </summary>
public static class MessageBoxWithProxy
{
    public static void Show(string message)
    {
        ProxySettings proxy = EngineSettings.Instance.Proxer;
        string through = string.IsNullOrEmpty(proxy.Address) ? "the system's proxy settings" : "the proxy " + proxy.Address + ":" + proxy.Port;
        MessageBox.Show(message + "\n\nWeb requests go through " + through + "; check the proxy settings in the options.", EngineSettings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
}
