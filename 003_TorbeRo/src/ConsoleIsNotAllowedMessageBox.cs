using System.Windows.Forms;

/// <summary>
/// Tells that this edition has no console; run as the main form, its closing ends the program.
/// </summary>
public class ConsoleIsNotAllowedMessageBox : Form
{
    public ConsoleIsNotAllowedMessageBox()
    {
        FlowLayoutPanel column = FormLayout.Column(this, 320, 110);
        FormLayout.Text(column, TorbeRo.Backup.Console.Properties.Resources.errorConsoleIsNowAllowed, 290);
        AcceptButton = FormLayout.Button(FormLayout.Buttons(column), "btnOK", "OK", (s, e) => FormLayout.End(this, DialogResult.OK));
    }
}
