using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Controls;
using TorbeRo.Backup.Console.Dialogs;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;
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
            for (int i = 0; i < 250 && Find<ProgressBar>(dialog, "kbCalculateProgress").Visible; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return dialog;
        }

        [Fact]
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

        [Fact]
        public void ADifferentialPlanPlansNoPartsAndShowsTheChangedPagesAsTheUpload()
        {
            using (FileDifferences dialog = Shown(TwoVersions(true)))
            {
                Assert.False(Find<Differences>(dialog, "fileDifferences").Visible);
                Assert.Contains("(8292 bytes)", Find<Label>(dialog, "lbUploadDataSizeVal").Text);
            }
        }

        [Fact]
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
