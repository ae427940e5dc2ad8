using System.Drawing;
using System.Windows.Forms;

namespace TorbeRo.Shared.Controls
{
    /// <summary>
    /// Covers a dialog while it works, with a line of text.
    /// </summary>
    public class BlockControl : Label
    {
        public ContentAlignment TextAlignment
        {
            get { return TextAlign; }
            set { TextAlign = value; }
        }
    }
}
