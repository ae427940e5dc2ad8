using System.IO;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Dialogs;
using TorbeRo.Backup.Console.Dialogs.ArchiveToGlacier;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console
{
    public partial class ConsoleForm
    {
        /// <summary>
        /// A new storage account; the dialog saves it on OK.
        /// </summary>
        partial void OpenStorageAccounts()
        {
            using (AccountDialog dialog = new AccountDialog())
            {
                dialog.ShowDialog(this);
            }
        }

        partial void OpenOptions()
        {
            using (Options dialog = new Options())
            {
                dialog.ShowDialog(this);
            }
        }

        partial void OpenArchiveToGlacier()
        {
            using (ArchiveToGlacierSettings dialog = new ArchiveToGlacierSettings())
            {
                dialog.ShowDialog(this);
            }
        }

        /// <summary>
        /// Compares a file with an earlier copy of it, as a block-level backup to the first account would.
        /// </summary>
        partial void OpenFileDifferences()
        {
            using (OpenFileDialog file = new OpenFileDialog { Title = "File" })
            using (OpenFileDialog earlier = new OpenFileDialog { Title = "Its earlier copy" })
            {
                if (file.ShowDialog(this) != DialogResult.OK || earlier.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                BackupPlan plan = new BackupPlan { FilePath = file.FileName, OldFilePath = earlier.FileName };
                plan.ConnectionInfo = EngineSettings.Instance.Accounts.Count > 0 ? EngineSettings.Instance.Accounts[0] : new FileSystemConnection();
                plan.FileDescrEx.ModifyDateUTC = File.GetLastWriteTimeUtc(file.FileName);
                using (FileDifferences dialog = new FileDifferences(plan))
                {
                    dialog.ShowDialog(this);
                }
            }
        }
    }
}
