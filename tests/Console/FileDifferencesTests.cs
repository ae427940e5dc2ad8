using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TorbeRo.Backup.Console;
using TorbeRo.Backup.Console.Controls;
using TorbeRo.Backup.Console.Dialogs;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;
using Xunit;

namespace TorbeRo.Tests.Console
{
    [Collection("settings folder")]
    public class FileDifferencesTests
    {
        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// An earlier copy of 16 pages of 4 KB and the file now: pages 2 and 10 changed, 100 bytes appended.
        /// </summary>
        private static BackupPlan TwoVersions(bool differential)
        {
            EngineSettings.DefaultSettingsFolder = Path.Combine(Path.GetTempPath(), "diff-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(EngineSettings.DefaultSettingsFolder);
            byte[] data = new byte[16 * 4096];
            new Random(1).NextBytes(data);
            string old = Path.Combine(EngineSettings.DefaultSettingsFolder, "old.bin"), now = Path.Combine(EngineSettings.DefaultSettingsFolder, "now.bin");
            File.WriteAllBytes(old, data);
            File.SetLastWriteTimeUtc(old, DateTime.UtcNow.AddHours(-1));
            data[2 * 4096 + 7]++;
            data[10 * 4096]++;
            File.WriteAllBytes(now, data.Concat(new byte[100]).ToArray());
            var plan = new BackupPlan { FilePath = now, OldFilePath = old, ConnectionInfo = new S3Connection { Bucket = "b" } };
            plan.PlanOptions.IsDifferential = differential;
            plan.FileDescrEx.ModifyDateUTC = File.GetLastWriteTimeUtc(now);
            return plan;
        }

        private static FileDifferences Shown(BackupPlan plan)
        {
            var dialog = new FileDifferences(plan);
            dialog.Show();
            Ui.Pump(() => !Find<ProgressBar>(dialog, "kbCalculateProgress").Visible);
            return dialog;
        }

        [UiFact]
        public void TheChangedPagesOfAFileAgainstItsEarlierCopyAndThePartsToUploadAreShown()
        {
            using (FileDifferences dialog = Shown(TwoVersions(false)))
            {
                Assert.Equal(new uint[] { 2, 10, 16 }, Find<Differences>(dialog, "uploadDifferences").Pages.Select(p => p.PageIndex));
                Assert.Equal(DisplayFormatter.FormatSize(2 * 4096 + 100), Find<Label>(dialog, "lbModifiedDataSizeVal").Text);
                RemoteItem part = Find<Differences>(dialog, "fileDifferences").Items.Single();
                Assert.Equal(16 * 4096 + 100, part.Length);
                Assert.Contains("(65636 bytes)", Find<Label>(dialog, "lbUploadDataSizeVal").Text);
            }
        }

        [UiFact]
        public void ADifferentialPlanPlansNoPartsAndShowsTheChangedPagesAsTheUpload()
        {
            using (FileDifferences dialog = Shown(TwoVersions(true)))
            {
                Assert.False(Find<Differences>(dialog, "fileDifferences").Visible);
                Assert.Contains("(8292 bytes)", Find<Label>(dialog, "lbUploadDataSizeVal").Text);
            }
        }

        [UiFact]
        public void ClosingTheDialogDuringTheScanStopsTheScanWithoutAnError()
        {
            // Both copies grow to 512 MB (sparse), so the scan is still reading when the dialog closes.
            BackupPlan plan = TwoVersions(false);
            foreach (string path in new[] { plan.OldFilePath, plan.FilePath })
            {
                using (FileStream file = File.OpenWrite(path)) file.SetLength(1L << 29);
            }
            var dialog = new FileDifferences(plan);
            var worker = (System.ComponentModel.BackgroundWorker)typeof(FileDifferences).GetField("bgWorker", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(dialog);
            bool errorShown = false;
            using (var drive = new Timer { Interval = 100 })
            {
                drive.Tick += (s, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().DeclaringType == typeof(MessageBox));
                    if (box != null)
                    {
                        errorShown = true;
                        box.Close();
                    }
                };
                drive.Start();
                dialog.Show();
                Ui.Pump(() => Find<ProgressBar>(dialog, "kbCalculateProgress").Value > 0 || !worker.IsBusy);
                dialog.Close();
                Ui.Pump(() => !worker.IsBusy);
            }
            TempFolder.Delete(EngineSettings.DefaultSettingsFolder);
            Assert.False(errorShown);
        }

        [UiFact]
        public void FileDifferencesOfAFileABlockLevelPlanBacksUpShowsThePagesChangedSinceItsFullVersion()
        {
            EngineSettings.DefaultSettingsFolder = Path.Combine(Path.GetTempPath(), "diff-" + Guid.NewGuid().ToString("N"));
            var account = new FileSystemConnection { DisplayName = "Local", Bucket = Path.Combine(EngineSettings.DefaultSettingsFolder, "store") };
            account.Path = account.Bucket;
            EngineSettings.Instance.Accounts.Add(account);
            EngineSettings.Save();
            string file = Path.Combine(Directory.CreateDirectory(Path.Combine(EngineSettings.DefaultSettingsFolder, "src")).FullName, "a.bin");
            byte[] data = new byte[16 * 4096];
            new Random(1).NextBytes(data);
            File.WriteAllBytes(file, data);
            var plan = new Plan { Name = "Block level", ConnectionID = account.ID, UseDifferentialUpload = true };
            plan.Items.Add(new PlanItem { Path = Path.GetDirectoryName(file) });
            PlanManager.SavePlan(plan);
            SavedPlanRun.Backup(plan);
            data[2 * 4096]++;
            File.WriteAllBytes(file, data.Concat(new byte[100]).ToArray());
            SavedPlanRun.Backup(plan);
            data[5 * 4096]++;
            File.WriteAllBytes(file, data.Concat(new byte[100]).ToArray());

            uint[] pages = null;
            using (var form = new ConsoleForm())
            using (var drive = new Timer { Interval = 100 })
            {
                form.Show();
                // The file is chosen in the file dialog; the comparison is read once its scan is done.
                drive.Tick += (s, e) =>
                {
                    FileDifferences dialog = Application.OpenForms.OfType<FileDifferences>().FirstOrDefault();
                    Form chooser = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f != form && f != dialog);
                    if (dialog != null && !Find<ProgressBar>(dialog, "kbCalculateProgress").Visible)
                    {
                        pages = Find<Differences>(dialog, "uploadDifferences").Pages.Select(p => p.PageIndex).ToArray();
                        dialog.Close();
                    }
                    else if (dialog == null && chooser != null)
                    {
                        chooser.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file; // "File name:"
                        ((IButtonControl)chooser.AcceptButton).PerformClick();
                    }
                };
                drive.Start();
                var tools = (ToolStripMenuItem)form.MainMenuStrip.Items[2];
                tools.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "File &differences...").PerformClick();
            }
            Assert.Equal(new uint[] { 2, 5, 16 }, pages);
        }

        [UiFact]
        public void TheScannerGivesEachBatchsChangedPagesAndCountsAShortenedLastPage()
        {
            string folder = Path.Combine(Path.GetTempPath(), "scan-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            byte[] data = new byte[300 * 4096];
            File.WriteAllBytes(Path.Combine(folder, "old"), data);
            data[0] = 1;
            data[280 * 4096 + 5] = 1;
            File.WriteAllBytes(Path.Combine(folder, "new"), data.Take(299 * 4096 + 2048).ToArray());
            using (var scanner = new DifferenceScanner(Path.Combine(folder, "old"), Path.Combine(folder, "new"), 4096))
            {
                Assert.Equal(300u, scanner.PageCount);
                Assert.Equal(new uint[] { 0 }, scanner.CalculateDifferentialPartsList().Select(p => p.PageIndex));
                Assert.Equal(new uint[] { 280, 299 }, scanner.CalculateDifferentialPartsList().Select(p => p.PageIndex));
                Assert.Empty(scanner.CalculateDifferentialPartsList());
            }
        }
    }
}
