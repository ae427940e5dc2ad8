using System.Windows.Forms;

namespace TorbeRo.Shared.Controls
{
    /// <summary>
    /// A note beside a page's options: its text.
    /// </summary>
    public class NoteControl : Label
    {
    }
}
