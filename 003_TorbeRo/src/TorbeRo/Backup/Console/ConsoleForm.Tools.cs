using System.IO;
using System.Linq;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Dialogs;
using TorbeRo.Backup.Console.Dialogs.ArchiveToGlacier;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;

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
        /// Compares a file that a block-level plan backs up with its last version stored on that plan's account,
        /// with the differential versions the account's history holds of it.
        /// </summary>
        partial void OpenFileDifferences()
        {
            using (OpenFileDialog file = new OpenFileDialog { Title = "File" })
            {
                if (file.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                // The history path is derived from the full path, not from the text the dialog
                // returned.
                string path = Path.GetFullPath(file.FileName);
                string historyPath = TorbeRo.Backup.Engine.PlanHistory.HistoryPathHelper.GetHistoryPathFromLocal(path, null, null);
                // Only plans with differential upload are searched. The first plan whose account
                // history holds a last version of the file wins.
                foreach (Plan source in PlanManager.GetPlans().OfType<Plan>().Where(p => p.UseDifferentialUpload))
                {
                    // A plan whose account ID no longer resolves to an account is skipped.
                    BaseConnection account = EngineSettings.Instance.GetAccountByID(source.ConnectionID);
                    var history = account == null ? null : new UsageSnapshot(account).FindFile(historyPath);
                    if (history != null && history.LastVersion != null)
                    {
                        ShowFileDifferences(path, source, account, history.LastVersion);
                        return;
                    }
                }
                // Shown when no plan matched, including when no differential plan exists at all.
                MessageBox.Show(this, "No block-level backup plan has stored this file.", "File differences");
            }
        }

        private void ShowFileDifferences(string path, Plan source, BaseConnection account, TorbeRo.Backup.Engine.PlanHistory.FileVersion last)
        {
            // GetTempFileName creates the file empty, and the stored version is fetched into it.
            string earlier = Path.GetTempFileName();
            try
            {
                DifferentialVersion.Fetch(last, source.EncryptionPassword, earlier);
                // The earlier copy carries the stored version's time and FileDescrEx carries the
                // current file's time, so the dialog has both dates.
                File.SetLastWriteTimeUtc(earlier, last.ModifyDateUTC);
                BackupPlan plan = new BackupPlan { FilePath = path, OldFilePath = earlier, ConnectionInfo = account };
                // Always true here, since only plans with differential upload reach this method.
                plan.PlanOptions.IsDifferential = source.UseDifferentialUpload;
                plan.FileDescrEx.ModifyDateUTC = File.GetLastWriteTimeUtc(path);
                using (FileDifferences dialog = new FileDifferences(plan))
                {
                    dialog.ShowDialog(this);
                }
            }
            finally
            {
                // The temp copy is deleted even when the fetch or the dialog throws.
                File.Delete(earlier);
            }
        }
    }
}
