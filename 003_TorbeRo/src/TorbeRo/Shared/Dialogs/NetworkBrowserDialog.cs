/*
 * Shows the standard folder browser, seeded with SelectedPath. SelectedPath is copied back only
 * when the user confirms with OK, so cancelling leaves the earlier value unchanged.
 */
using System.Windows.Forms;

namespace TorbeRo.Shared.Dialogs
{
    /// <summary>
    /// Picks a folder on a local drive or a network location.
    /// </summary>
    public class NetworkBrowserDialog
    {
        public string SelectedPath { get; set; }

        public bool ShowLocalDrives { get; set; }

        public DialogResult ShowDialog(IWin32Window owner)
        {
            // The using block disposes the dialog after the result has been read.
            using (var dialog = new FolderBrowserDialog { SelectedPath = SelectedPath, ShowNewFolderButton = true })
            {
                DialogResult result = dialog.ShowDialog(owner);
                if (result == DialogResult.OK)
                    SelectedPath = dialog.SelectedPath;
                return result;
            }
        }
    }
}
