using System.Windows.Forms;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Wizard.Common
{
    /// <summary>
    /// The folder of the storage-gateway account the backups go to, for the account being signed in.
    /// </summary>
    public class SGAccountPrefixControl : UserControl
    {
        private readonly Label lblPrefix = new Label { Dock = DockStyle.Fill, Name = "lblPrefix" };
        private SGConnection connection;

        public SGAccountPrefixControl()
        {
            Controls.Add(lblPrefix);
            Height = 24;
        }

        public string UserName { get; set; }

        public string Password { get; set; }

        public SGConnection Connection
        {
            get { return connection; }
            set
            {
                connection = value;
                lblPrefix.Text = value == null ? string.Empty : "Backup folder: " + value.SGFolderPath;
            }
        }
    }
}
