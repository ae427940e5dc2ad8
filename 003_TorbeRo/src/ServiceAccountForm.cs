using System.Windows.Forms;

/// <summary>
/// Sets the account the backup service runs as; with the box checked (where it is enabled) the
/// service is restarted so the account takes effect.
/// </summary>
public class ServiceAccountForm : Form
{
    private readonly TextBox txtAccount = new TextBox { Name = "txtAccount", Width = 290 };
    /// <summary>
    /// The password is masked and is never prefilled, unlike the account name.
    /// </summary>
    private readonly TextBox txtPassword = new TextBox { Name = "txtPassword", Width = 290, UseSystemPasswordChar = true };
    private readonly CheckBox chkRestart = new CheckBox { Name = "chkRestart", Text = "Restart the service", AutoSize = true };

    public ServiceAccountForm(string account, bool restartEnabled, bool restart)
    {
        FlowLayoutPanel column = FormLayout.Column(this, 320, 210);
        FormLayout.Text(column, "The backup service runs as:", 290);
        FormLayout.Add(column, txtAccount).Text = account;
        FormLayout.Text(column, "Password:", 290);
        FormLayout.Add(column, txtPassword);
        FormLayout.Add(column, chkRestart);
        chkRestart.Enabled = restartEnabled;
        // A disabled box is never left checked. Save therefore restarts the service only when a
        // restart is both enabled and requested.
        chkRestart.Checked = restartEnabled && restart;
        FlowLayoutPanel buttons = FormLayout.Buttons(column);
        AcceptButton = FormLayout.Button(buttons, "btnOK", "OK", (s, e) => Save());
        // Cancel closes the form without setting the account.
        CancelButton = FormLayout.Button(buttons, "btnCancel", "Cancel", (s, e) => FormLayout.End(this, DialogResult.Cancel));
    }

    private void Save()
    {
        // The account is set before any restart, so a restart runs with the new account. The form
        // closes with OK whether or not a restart happened.
        WindowsServiceManager.SetAccount(txtAccount.Text, txtPassword.Text);
        if (chkRestart.Checked)
        {
            WindowsServiceManager.RestartService(this);
        }
        FormLayout.End(this, DialogResult.OK);
    }
}
