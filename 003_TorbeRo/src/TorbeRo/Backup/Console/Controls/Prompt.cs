using System.Windows.Forms;

namespace TorbeRo.Backup.Console.Controls
{
    /// <summary>
    /// A prompt with a link in its text.
    /// </summary>
    public class Prompt : LinkLabel
    {
        public string PromptText
        {
            get { return Text; }
            set { Text = value; }
        }
    }
}
