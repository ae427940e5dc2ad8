using System.Windows.Forms;

namespace TorbeRo.Backup.Console.Controls.Pages
{
    /// <summary>
    /// The Storage tab: the browser of what the storage accounts hold.
    /// </summary>
    public class VersionControl : UserControl
    {
        public object WebNode { get; set; }
    }
}
