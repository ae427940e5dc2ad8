using System.Windows.Forms;

namespace TorbeRo.Backup.Console.Wizard.Restore
{
    /// <summary>
    /// The password the encrypted backups are decrypted with.
    /// </summary>
    public class Encryption : Base.WizardStep
    {
        private readonly CheckBox chkEncryption = new CheckBox { Name = "chkEncryption", Left = 12, Top = 10, Width = 440 };
        /// <summary>
        /// Enabled only while the box is ticked.
        /// </summary>
        private readonly TextBox txtPassword = new TextBox { Name = "txtPassword", Left = 150, Top = 38, Width = 240, UseSystemPasswordChar = true, Enabled = false };

        public Encryption()
        {
            Title = "Encryption";
            Controls.AddRange(new Control[] { chkEncryption, new Label { Text = "Password:", Left = 30, Top = 41 }, txtPassword });
            chkEncryption.CheckedChanged += (s, e) => { txtPassword.Enabled = chkEncryption.Checked; OnChanged(); };
            txtPassword.TextChanged += (s, e) => OnChanged();
        }

        /// <summary>
        /// Write-only; the caller supplies the check box wording.
        /// </summary>
        public string CheckBoxText { set { chkEncryption.Text = value; } }

        /// <summary>
        /// The summary line; "{0}" gets yes or no.
        /// </summary>
        public string SummaryEncryptionText { get; set; }

        public bool EncryptionIsEnabled { get { return chkEncryption.Checked; } set { chkEncryption.Checked = value; } }
        public string Password { get { return txtPassword.Text; } set { txtPassword.Text = value; } }

        public override bool IsValid
        {
            // An empty password is allowed only while the box is unticked. The password is not
            // trimmed, so spaces count as a password.
            get { return !chkEncryption.Checked || txtPassword.Text.Length > 0; }
        }

        public override string SummaryText
        {
            // Falls back to a default line when no text is set.
            get { return string.Format(SummaryEncryptionText ?? "Decryption: {0}", EncryptionIsEnabled ? "yes" : "no"); }
        }
    }
}
