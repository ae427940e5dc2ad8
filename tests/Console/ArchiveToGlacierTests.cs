using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Dialogs.ArchiveToGlacier;
using TorbeRo.Backup.Console.Controls.Account;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.S3Client.Data;
using TorbeRo.Stubs;
using Xunit;
using static TorbeRo.Tests.Ui;

namespace TorbeRo.Tests.Console
{
    /// <summary>
    /// Tests in this collection all repoint the static EngineSettings.DefaultSettingsFolder, so
    /// xUnit must run them one at a time.
    /// </summary>
    [Collection("settings folder")]
    public class ArchiveToGlacierTests
    {
        /// <summary>
        /// Two objects under S3FolderPrefix give the dialog's tree exactly two folders, docs and
        /// photos. The account is registered in the settings so the dialog can pick it.
        /// </summary>
        private static S3Connection UseBucket(string bucket)
        {
            CloudStore.CreateBucket(bucket);
            foreach (string key in new[] { EngineSettings.S3FolderPrefix + "docs/a.txt", EngineSettings.S3FolderPrefix + "photos/b.jpg" })
                CloudStore.PutObject(bucket, key, new MemoryStream(Encoding.UTF8.GetBytes(key)), null);
            var account = new S3Connection { DisplayName = bucket, Key = "k", SecretKey = "s", Bucket = bucket };
            EngineSettings.Instance.Accounts.Add(account);
            return account;
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Single throws when the recursive search finds no control or several, so a renamed or
            // duplicated control fails the test here.
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// The bucket's folders once the dialog has loaded the account and its root was expanded.
        /// </summary>
        private static TreeNode[] Folders(ArchiveToGlacierSettings dialog)
        {
            var tree = Find<TreeView>(dialog, "treeView");
            // The dialog has finished loading the account once the root node exists and OK is
            // enabled.
            Pump(() => tree.Nodes.Count == 1 && Find<Button>(dialog, "btnOK").Enabled);
            tree.Nodes[0].Expand();
            // A non-null Tag is taken as the sign that the folders' rules have been read, not just
            // their names.
            Pump(() => tree.Nodes[0].Nodes.Count == 2 && tree.Nodes[0].Nodes[0].Tag != null);
            return tree.Nodes[0].Nodes.Cast<TreeNode>().ToArray();
        }

        /// <summary>
        /// Sets the folder's transition days through the dialog's menu and SetTransitionDialog, then saves with OK.
        /// </summary>
        private static void SetDaysAndSave(ArchiveToGlacierSettings dialog, TreeNode folder, int days)
        {
            Find<TreeView>(dialog, "treeView").SelectedNode = folder;
            // The timer is armed before the menu click because that click returns only after
            // SetTransitionDialog has closed. The timer fills the dialog in from inside that modal
            // loop.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                SetTransitionDialog set = Application.OpenForms.OfType<SetTransitionDialog>().FirstOrDefault();
                // The dialog can already be in OpenForms before it is shown, and a control set
                // before then could be reset.
                if (set == null || !set.Visible) return;
                timer.Stop();
                Find<NumericUpDown>(set, "numTransitionDays").Value = days;
                Find<Button>(set, "btnOK").PerformClick();
            };
            timer.Start();
            // This reads a private field by name, so renaming mnuSetTransition breaks the test at
            // this line.
            var menu = (ToolStripMenuItem)typeof(ArchiveToGlacierSettings).GetField("mnuSetTransition", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
            menu.PerformClick();
            timer.Dispose();
            Find<Button>(dialog, "btnOK").PerformClick();
            // The dialog hides once OK has saved, so the assertions that follow see the stored
            // rules.
            Pump(() => !dialog.Visible);
        }

        [UiFact]
        public void TransitionDaysSetOnAFolderBecomeTheBucketsLifecycleRuleAndTheDefaultAndAreShownAgain()
        {
            EngineSettings.DefaultSettingsFolder = Path.Combine(Path.GetTempPath(), "glacier-" + Guid.NewGuid().ToString("N"));
            StandInSettings.UseSettingsFolder(EngineSettings.DefaultSettingsFolder);
            UseBucket("archive");
            // A rule of the bucket's own for a folder the tree does not show.
            var logs = new LifecycleRule { Enabled = true, Prefix = "logs/", Transition = new LifecycleTransition(7, null) };
            // This rule is set before the dialog opens, so saving must keep it alongside the new
            // one.
            CloudStore.SetLifecycleConfiguration("archive", new LifecycleConfiguration { Rules = { logs } });
            using (var dialog = new ArchiveToGlacierSettings())
            {
                dialog.Show();
                SetDaysAndSave(dialog, Folders(dialog).Single(n => n.Text == "docs"), 45);
            }

            var rules = CloudStore.GetLifecycleConfiguration("archive").Rules;
            // Sorting with Ordinal compares the prefixes as a set, whatever order the store
            // returns them in.
            Assert.Equal(new[] { EngineSettings.S3FolderPrefix + "docs/", "logs/" }, rules.Select(r => r.Prefix).OrderBy(p => p, StringComparer.Ordinal));
            Assert.Equal(45, rules.Single(r => r.Prefix != "logs/").Transition.Days);
            Assert.Equal(45, AppOptionsStore.GetSettings().DefaultTransitionDays);

            using (var dialog = new ArchiveToGlacierSettings())
            {
                dialog.Show();
                TreeNode[] folders = Folders(dialog);
                // State image 1 marks a folder with a rule and 0 one without. Both the image and
                // the text come from the bucket's saved rules.
                Assert.Equal(new[] { 1, 0 }, folders.Select(n => n.StateImageIndex));
                Assert.Equal(new[] { "docs (transition in 45 days)", "photos" }, folders.Select(n => n.Text));
            }
        }

        [UiFact]
        public void AnAccountChosenWhileTheFirstLoadsGetsTheRules()
        {
            EngineSettings.DefaultSettingsFolder = Path.Combine(Path.GetTempPath(), "glacier-" + Guid.NewGuid().ToString("N"));
            StandInSettings.UseSettingsFolder(EngineSettings.DefaultSettingsFolder);
            UseBucket("first");
            S3Connection second = UseBucket("second");
            using (var dialog = new ArchiveToGlacierSettings())
            {
                dialog.Show();
                // Switching accounts immediately after Show, while the first is still loading,
                // must leave the tree on the second account's bucket.
                Find<SelectStorageAccount>(dialog, "selectStorageAccount").SelectedAccount = second;
                SetDaysAndSave(dialog, Folders(dialog)[1], 10);
            }
            // The first bucket gets no rule, so nothing from its late load was saved.
            Assert.Empty(CloudStore.GetLifecycleConfiguration("first").Rules);
            Assert.Equal(EngineSettings.S3FolderPrefix + "photos/", CloudStore.GetLifecycleConfiguration("second").Rules.Single().Prefix);
        }
    }
}
