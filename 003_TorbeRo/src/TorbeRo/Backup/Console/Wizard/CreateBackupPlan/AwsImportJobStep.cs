using System.Windows.Forms;
using TorbeRo.Backup.Console.Wizard.Base;

namespace TorbeRo.Backup.Console.Wizard.CreateBackupPlan
{
    /// <summary>
    /// The keys the import job is created with; leaving the page creates the job.
    /// </summary>
    public class AwsImportJobStep : WizardStep
    {
        private readonly TextBox txtAccessKey = new TextBox { Name = "txtAccessKey" };
        /// <summary>
        /// The secret key is masked on screen.
        /// </summary>
        private readonly TextBox txtSecretKey = new TextBox { Name = "txtSecretKey", UseSystemPasswordChar = true };

        public AwsImportJobStep()
        {
            Title = "Import job";
            Description = "Enter the keys to create the import job with.";
            Controls.Add(new Label { Text = "Access key:", Left = 12, Top = 12, Width = 100 });
            Controls.Add(new Label { Text = "Secret key:", Left = 12, Top = 42, Width = 100 });
            txtAccessKey.SetBounds(120, 10, 330, 22);
            txtSecretKey.SetBounds(120, 40, 330, 22);
            Controls.Add(txtAccessKey);
            Controls.Add(txtSecretKey);
            txtAccessKey.TextChanged += (s, e) => OnChanged();
            txtSecretKey.TextChanged += (s, e) => OnChanged();
        }

        /// <summary>
        /// Trimmed, so a key of spaces only counts as empty.
        /// </summary>
        public string AwsAccessKey { get { return txtAccessKey.Text.Trim(); } set { txtAccessKey.Text = value; } }

        public string AwsSecretAccessKey { get { return txtSecretKey.Text.Trim(); } set { txtSecretKey.Text = value; } }

        public override bool IsValid
        {
            // Both keys are required before the page can be left.
            get { return AwsAccessKey.Length > 0 && AwsSecretAccessKey.Length > 0; }
        }
    }
}
