using System;
using System.Windows.Forms;

/// <summary>
/// Shows an error with its message.
/// </summary>
public static class ErrorForm
{
    public static void ShowError(IWin32Window owner, string message, Exception ex)
    {
        ErrorLogger.Error(message, ex);
        MessageBox.Show(owner, message, ErrorReporter.GetTitle(), MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
}
