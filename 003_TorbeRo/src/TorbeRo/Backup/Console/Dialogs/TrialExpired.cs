using System.Windows.Forms;

namespace TorbeRo.Backup.Console.Dialogs
{
    /// <summary>
    /// Tells that the trial has expired.
    /// </summary>
    public static class TrialExpired
    {
        public static void Show(IWin32Window owner)
        {
            MessageBox.Show(owner, Localization.StringTable.TrialExpired(), ErrorReporter.GetTitle(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
