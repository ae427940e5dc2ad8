using System.Windows.Forms;

namespace TorbeRo.Backup.Console.Wizard.Restore
{
    /// <summary>
    /// Where a database restore puts the data and log files, how they are named, and whether open connections are closed.
    /// </summary>
    public class DatabaseRestoreOptions : Base.WizardStep
    {
        private readonly TextBox txtDataPath = new TextBox { Name = "txtDataPath", Left = 150, Top = 10, Width = 300 };
        private readonly TextBox txtLogPath = new TextBox { Name = "txtLogPath", Left = 150, Top = 38, Width = 300 };
        private readonly TextBox txtFileMask = new TextBox { Name = "txtFileMask", Left = 150, Top = 66, Width = 300 };
        private readonly CheckBox chkCloseConnections = new CheckBox { Name = "chkCloseConnections", Text = "Close existing connections", Left = 12, Top = 96, Width = 400 };

        public DatabaseRestoreOptions()
        {
            Title = "Database restore options";
            // There is no IsValid override, so empty folders and an empty template are accepted.
            Description = "Specify where the database files are restored (empty: the server's default folders).";
            Controls.AddRange(new Control[] { new Label { Text = "Data files folder:", Left = 12, Top = 13 }, txtDataPath, new Label { Text = "Log files folder:", Left = 12, Top = 41 },
                txtLogPath, new Label { Text = "File name template:", Left = 12, Top = 69 }, txtFileMask, chkCloseConnections });
        }

        /// <summary>
        /// The target instance; the folders are those of its server.
        /// </summary>
        public ConnectionCredentials SQLInstance { get; set; }

        /// <summary>
        /// Trimmed. An empty value stands for the server's default folder, which the summary shows
        /// as "default".
        /// </summary>
        public string DataFilePath { get { return txtDataPath.Text.Trim(); } set { txtDataPath.Text = value; } }
        public string LogFilePath { get { return txtLogPath.Text.Trim(); } set { txtLogPath.Text = value; } }
        public string FileNameTemplate { get { return txtFileMask.Text.Trim(); } set { txtFileMask.Text = value; } }
        public bool CloseExistingConnections { get { return chkCloseConnections.Checked; } set { chkCloseConnections.Checked = value; } }

        public override string SummaryText
        {
            // The file name template and the connection option are not part of the summary.
            get { return "Data files: " + (DataFilePath.Length > 0 ? DataFilePath : "default") + ", log files: " + (LogFilePath.Length > 0 ? LogFilePath : "default"); }
        }
    }
}
