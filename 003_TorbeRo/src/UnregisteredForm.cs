using System.Windows.Forms;
using TorbeRo.Backup.Engine;

/// <summary>
/// The licence form of a console without a licence: activate the product with an e-mail and a
/// licence key, or ask for a trial. It closes with OK only when the licence server grants one;
/// otherwise the server's answer is shown on the form.
/// </summary>
public class UnregisteredForm : Form
{
    private readonly TextBox txtEmail = new TextBox { Name = "txtEmail", Width = 330 };
    private readonly TextBox txtKey = new TextBox { Name = "txtKey", Width = 330 };
    private readonly Label lblError;

    public UnregisteredForm()
    {
        FlowLayoutPanel column = FormLayout.Column(this, 360, 250);
        FormLayout.Text(column, "This copy of " + EngineSettings.ProductName + " is not licensed. Activate it with your licence key, or start a trial.", 330);
        FormLayout.Text(column, "E-mail:", 330);
        FormLayout.Add(column, txtEmail);
        FormLayout.Text(column, "Licence key:", 330);
        FormLayout.Add(column, txtKey);
        lblError = FormLayout.Error(column, 330);
        FlowLayoutPanel buttons = FormLayout.Buttons(column);
        AcceptButton = FormLayout.Button(buttons, "btnActivate", "Activate", (s, e) => Activate());
        FormLayout.Button(buttons, "btnTrial", "Start trial", (s, e) => StartTrial());
        CancelButton = FormLayout.Button(buttons, "btnClose", "Close", (s, e) => FormLayout.End(this, DialogResult.Cancel));
    }

    private void Activate()
    {
        string error;
        Done(Licensing<LicensedProduct>.ActivateOnline(txtEmail.Text, txtKey.Text, out error), error);
    }

    private void StartTrial()
    {
        string error = "Enter a valid e-mail address.";
        Done(Licensing<LicensedProduct>.ValidateTrialEmail(txtEmail.Text) && Licensing<LicensedProduct>.RequestTrial(txtEmail.Text, txtKey.Text, out error), error);
    }

    private void Done(bool granted, string error)
    {
        if (granted)
        {
            FormLayout.End(this, DialogResult.OK);
        }
        else
        {
            lblError.Text = error;
        }
    }
}
