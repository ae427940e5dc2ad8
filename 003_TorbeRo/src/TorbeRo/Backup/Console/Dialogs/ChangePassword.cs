using System.Windows.Forms;

namespace TorbeRo.Backup.Console.Dialogs
{
    /// <summary>
    /// A new password for the account of an e-mail address, typed twice.
    /// </summary>
    public class ChangePassword : Form
    {
        private readonly TextBox txtPassword = new TextBox { UseSystemPasswordChar = true, Left = 120, Top = 40, Width = 200 };
        private readonly TextBox txtConfirm = new TextBox { UseSystemPasswordChar = true, Left = 120, Top = 68, Width = 200 };
        private readonly Label lblEmail = new Label { Left = 12, Top = 12, Width = 310 };
        private readonly Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 160, Top = 100 };

        public ChangePassword()
        {
            Text = "Change password";
            Size = new System.Drawing.Size(350, 170);
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 245, Top = 100 };
            Controls.AddRange(new Control[] { lblEmail, new Label { Text = "Password:", Left = 12, Top = 43 }, txtPassword,
                new Label { Text = "Confirm:", Left = 12, Top = 71 }, txtConfirm, ok, cancel });
            // OK is enabled only when the password is non-empty and both boxes match. Both boxes
            // apply the same rule, so typing in either one updates it.
            txtPassword.TextChanged += (s, e) => ok.Enabled = txtPassword.Text.Length > 0 && txtPassword.Text == txtConfirm.Text;
            txtConfirm.TextChanged += (s, e) => ok.Enabled = txtPassword.Text.Length > 0 && txtPassword.Text == txtConfirm.Text;
            // Starts disabled. Setting Password fills both boxes, which fires TextChanged and
            // enables OK for a non-empty value.
            ok.Enabled = false;
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string Email
        {
            get { return lblEmail.Text; }
            set { lblEmail.Text = value; }
        }

        public string Password
        {
            get { return txtPassword.Text; }
            // Both boxes are set so a supplied password already counts as confirmed.
            set { txtPassword.Text = txtConfirm.Text = value; }
        }
    }
}
