using System.Windows.Forms;

namespace TorbeRo.Backup.Console.Controls
{
    /// <summary>
    /// The settings tab a provider's accounts get in the account settings.
    /// </summary>
    public class SettingsTab : UserControl
    {
    }
}
