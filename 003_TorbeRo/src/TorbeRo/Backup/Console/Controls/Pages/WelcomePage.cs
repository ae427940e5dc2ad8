using System.Windows.Forms;

namespace TorbeRo.Backup.Console.Controls.Pages
{
    /// <summary>
    /// The first page while no storage account is set up.
    /// </summary>
    public class WelcomePage : UserControl
    {
        public WelcomePage()
        {
            Controls.Add(new Label
            {
                Dock = DockStyle.Fill, Padding = new Padding(20), Font = new System.Drawing.Font(Font.FontFamily, 12f),
                Text = "Welcome to " + Engine.EngineSettings.ProductName + ".\r\n\r\nAdd a storage account (File > Storage accounts), then create a backup plan."
            });
        }
    }
}
