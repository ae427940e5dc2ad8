using System.Windows.Forms;

namespace TorbeRo.Backup.Console.Wizard.Restore
{
    /// <summary>
    /// The folder SQL Server backup files are restored to, a folder per database, and the file name template.
    /// </summary>
    public class DatabaseFilesRestoreOptions : Base.WizardStep
    {
        private readonly TextBox txtFolder = new TextBox { Name = "txtFolder", Left = 150, Top = 10, Width = 300 };
        private readonly CheckBox chkFolderPerDatabase = new CheckBox { Name = "chkFolderPerDatabase", Text = "Create a folder for each database", Left = 12, Top = 40, Width = 400 };
        private readonly TextBox txtTemplate = new TextBox { Name = "txtTemplate", Left = 150, Top = 68, Width = 300 };

        public DatabaseFilesRestoreOptions()
        {
            Title = "Backup files restore options";
            Description = "Specify where the database backup files are restored.";
            Controls.AddRange(new Control[] { new Label { Text = "Folder:", Left = 12, Top = 13 }, txtFolder, chkFolderPerDatabase, new Label { Text = "File name template:", Left = 12, Top = 71 }, txtTemplate });
            // Only the folder affects IsValid, so only it raises OnChanged.
            txtFolder.TextChanged += (s, e) => OnChanged();
        }

        /// <summary>
        /// Trimmed, so a folder of only spaces counts as empty and Next stays off.
        /// </summary>
        public string BackupFolder { get { return txtFolder.Text.Trim(); } set { txtFolder.Text = value; } }
        public bool CreateFolderForDatabase { get { return chkFolderPerDatabase.Checked; } set { chkFolderPerDatabase.Checked = value; } }
        public string BackupFileTemplate { get { return txtTemplate.Text.Trim(); } set { txtTemplate.Text = value; } }

        public override bool IsValid
        {
            get { return BackupFolder.Length > 0; }
        }

        public override string SummaryText
        {
            get { return "Restore backup files to: " + BackupFolder + (CreateFolderForDatabase ? " (a folder for each database)" : string.Empty); }
        }
    }
}
