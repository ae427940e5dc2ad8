using System.Windows.Forms;

/// <summary>
/// Asks for the master password the options hold; OK only with the right one, a wrong one is
/// refused on the form.
/// </summary>
public class AskMasterPassword : Form
{
    private readonly string masterPassword;
    private readonly TextBox txtPassword = new TextBox { Name = "txtPassword", Width = 290, UseSystemPasswordChar = true };
    private readonly Label lblError;

    public AskMasterPassword(string masterPassword)
    {
        this.masterPassword = masterPassword;
        FlowLayoutPanel column = FormLayout.Column(this, 320, 150);
        FormLayout.Text(column, "Enter the master password:", 290);
        FormLayout.Add(column, txtPassword);
        lblError = FormLayout.Error(column, 290);
        FlowLayoutPanel buttons = FormLayout.Buttons(column);
        AcceptButton = FormLayout.Button(buttons, "btnOK", "OK", (s, e) => Check());
        CancelButton = FormLayout.Button(buttons, "btnCancel", "Cancel", (s, e) => FormLayout.End(this, DialogResult.Cancel));
    }

    private void Check()
    {
        if (txtPassword.Text == masterPassword)
        {
            FormLayout.End(this, DialogResult.OK);
            return;
        }
        lblError.Text = "The password is wrong.";
        txtPassword.Clear();
        txtPassword.Focus();
    }
}
