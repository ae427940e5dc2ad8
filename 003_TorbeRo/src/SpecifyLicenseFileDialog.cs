using System;
using System.IO;
using System.Windows.Forms;
using TorbeRo.Backup.Engine;

/// <summary>
/// The licence form of a build licensed by file: the user picks a licence file; it is taken (and
/// the form closes with OK) only when the licence server confirms the activation it holds.
/// </summary>
public class SpecifyLicenseFileDialog : Form
{
    private readonly TextBox txtFile = new TextBox { Name = "txtFile", Width = 330 };
    private readonly Label lblError;

    public SpecifyLicenseFileDialog()
    {
        FlowLayoutPanel column = FormLayout.Column(this, 360, 190);
        FormLayout.Text(column, EngineSettings.ProductName + " is not licensed. Specify your licence file.", 330);
        FormLayout.Add(column, txtFile);
        lblError = FormLayout.Error(column, 330);
        FlowLayoutPanel buttons = FormLayout.Buttons(column);
        FormLayout.Button(buttons, "btnBrowse", "Browse...", (s, e) => Browse());
        AcceptButton = FormLayout.Button(buttons, "btnOK", "OK", (s, e) => TakeFile());
        CancelButton = FormLayout.Button(buttons, "btnCancel", "Cancel", (s, e) => FormLayout.End(this, DialogResult.Cancel));
    }

    private void Browse()
    {
        // The filter lists XML licence files first, with all files as a fallback.
        using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Licence files (*.xml)|*.xml|All files (*.*)|*.*" })
        {
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                txtFile.Text = dialog.FileName;
            }
        }
    }

    private void TakeFile()
    {
        LicenseData file;
        try
        {
            // A missing file, or one whose load throws InvalidOperationException, counts as no
            // file. Any other exception propagates out of the click handler.
            file = File.Exists(txtFile.Text) ? LicenseData.Load(txtFile.Text) : null;
        }
        catch (InvalidOperationException)
        {
            file = null;
        }
        // The error text is replaced on each attempt, so only the latest failure is shown.
        if (file == null)
        {
            lblError.Text = "Choose a licence file.";
        }
        else if (!Licensing<LicensedProduct>.ActivateOffline(file.UserEmail, file.ActivateKey, file.ActivationCode, file.LicenseExpireDate, file.LicenseCreateDate))
        {
            lblError.Text = "The licence server does not confirm this licence.";
        }
        else
        {
            // The form closes with OK only here, after activation has succeeded.
            FormLayout.End(this, DialogResult.OK);
        }
    }
}
