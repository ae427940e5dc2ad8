using System.Drawing;
using System.Windows.Forms;

namespace TorbeRo.Shared.Controls
{
    /// <summary>
    /// A warning: an icon and its text.
    /// </summary>
    public class WarningPrompt : Label
    {
        public WarningPrompt()
        {
            ImageAlign = ContentAlignment.MiddleLeft;
            TextAlign = ContentAlignment.MiddleRight;
        }

        public string WarningText
        {
            get { return Text; }
            set { Text = value; }
        }
    }
}
