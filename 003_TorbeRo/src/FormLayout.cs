using System;
using System.Drawing;
using System.Windows.Forms;
using TorbeRo.Backup.Engine;

/// <summary>
/// The layout of the console's small code-built dialogs (licence forms, password prompt, error
/// details): a column of controls with a row of buttons at the bottom.
/// </summary>
internal static class FormLayout
{
    public static FlowLayoutPanel Column(Form form, int width, int height)
    {
        form.Text = EngineSettings.ProductName;
        form.ClientSize = new Size(width, height);
        form.FormBorderStyle = FormBorderStyle.FixedDialog;
        form.StartPosition = FormStartPosition.CenterScreen;
        form.MaximizeBox = form.MinimizeBox = false;
        FlowLayoutPanel column = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, Padding = new Padding(12) };
        form.Controls.Add(column);
        return column;
    }

    public static Label Text(Control parent, string text, int width)
    {
        Label label = new Label { Text = text, AutoSize = true, MaximumSize = new Size(width, 0) };
        parent.Controls.Add(label);
        return label;
    }

    public static T Add<T>(Control parent, T control) where T : Control
    {
        parent.Controls.Add(control);
        return control;
    }

    public static FlowLayoutPanel Buttons(Control parent)
    {
        return Add(parent, new FlowLayoutPanel { AutoSize = true, Margin = new Padding(0, 12, 0, 0) });
    }

    public static Button Button(Control parent, string name, string text, EventHandler click)
    {
        Button button = Add(parent, new Button { Name = name, Text = text, AutoSize = true });
        button.Click += click;
        return button;
    }

    /// <summary>
    /// Ends the dialog with the given result; a form run by Application.Run closes too.
    /// </summary>
    public static void End(Form form, DialogResult result)
    {
        form.DialogResult = result;
        form.Close();
    }

    public static Label Error(Control parent, int width)
    {
        Label label = Text(parent, string.Empty, width);
        label.Name = "lblError";
        label.ForeColor = Color.Firebrick;
        return label;
    }
}
