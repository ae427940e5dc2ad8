using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Shows an unhandled error: its message and its full details (type, stack, inner errors).
/// </summary>
public class AdvancedExceptionDetails : Form
{
    public AdvancedExceptionDetails(Exception exception)
    {
        FlowLayoutPanel column = FormLayout.Column(this, 560, 360);
        FormLayout.Text(column, exception.Message, 530);
        FormLayout.Add(column, new TextBox { Name = "txtDetails", Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Size = new Size(530, 250), Text = exception.ToString() });
        CancelButton = FormLayout.Button(FormLayout.Buttons(column), "btnClose", "Close", (s, e) => FormLayout.End(this, DialogResult.OK));
    }
}
