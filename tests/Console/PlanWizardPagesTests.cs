using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Wizard.BackupDatabase;
using TorbeRo.Backup.Console.Wizard.CreateBackupPlan;
using TorbeRo.Backup.Console.Wizard.GarneVio;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.WindowsServer;
using TorbeRo.Stubs;
using Xunit;

namespace TorbeRo.Tests.Console
{
    /// <summary>
    /// The rules of the database, system image and cloud copy plan pages, over the stand-ins.
    /// </summary>
    [Collection("settings folder")]
    public class PlanWizardPagesTests
    {
        /// <summary>
        /// Gives each test a new, uniquely named settings folder, so the instances, volumes and
        /// accounts one test creates are never seen by another. DefaultSettingsFolder is static,
        /// and the "settings folder" collection keeps these tests from running at the same time.
        /// </summary>
        private static string UseFolder()
        {
            EngineSettings.DefaultSettingsFolder = Path.Combine(Path.GetTempPath(), "wizpages-" + Guid.NewGuid().ToString("N"));
            StandInSettings.UseSettingsFolder(EngineSettings.DefaultSettingsFolder);
            return EngineSettings.DefaultSettingsFolder;
        }

        /// <summary>
        /// Searches nested controls as well, and Single fails the test if the name is missing or
        /// used more than once.
        /// </summary>
        private static T Find<T>(Control page, string name) where T : Control
        {
            return (T)page.Controls.Find(name, true).Single();
        }

        internal static void Pump(Func<bool> done)
        {
            Ui.Pump(done);
        }

        [UiFact]
        public void ABadSqlLoginKeepsTheInstancePageAndTheDatabasePageNeedsADatabaseInSelectedMode()
        {
            UseFolder();
            // The login added here is what the SQL authentication is checked against: "wrong" must
            // be refused and "secret" accepted.
            SqlServerHost.CreateInstance("SRV\\SQL1", new Version(13, 0), "SQL Server 2016", true, false);
            SqlServerHost.AddLogin("SRV\\SQL1", "backup", "secret");
            SqlServerHost.CreateDatabase("SRV\\SQL1", "Sales", false, "FULL");
            SqlServerHost.CreateDatabase("SRV\\SQL1", "master", true, "SIMPLE");
            using (var form = new Form())
            using (var closeMessage = new Timer { Interval = 200 })
            {
                var instance = new DatabaseInstanceStep();
                var databases = new SelectDatabase();
                form.Controls.Add(instance);
                form.Controls.Add(databases);
                form.Show();
                Find<RadioButton>(instance, "rbSql").Checked = true;
                Find<TextBox>(instance, "txtLogin").Text = "backup";
                Find<TextBox>(instance, "txtPassword").Text = "wrong";
                Assert.Equal("SRV\\SQL1", instance.InstanceName.Server);
                // Every 200 ms, closes any window other than the host form, such as a message
                // about the failed login, so that MovedForward does not wait on it.
                closeMessage.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList()) f.Close(); };
                closeMessage.Start();
                var args = new CancelEventArgs();
                // A wrong password cancels the move, which keeps the instance page shown.
                instance.MovedForward(args);
                Assert.True(args.Cancel);

                Find<TextBox>(instance, "txtPassword").Text = "secret";
                args = new CancelEventArgs();
                instance.MovedForward(args);
                Assert.False(args.Cancel);

                databases.SQLInstance = instance.InstanceName;
                databases.Selected();
                // The database list fills in the background, so messages are pumped until it is
                // filled.
                Pump(() => databases.IsFilled);
                Assert.Equal(DatabaseSelectionType.SelectedDatabases, databases.DatabaseSelectionType);
                // In selected mode, an empty selection is not valid, and ticking a single database
                // makes the page valid.
                Assert.False(databases.IsValid);
                Find<ListView>(databases, "lvDatabases").Items.Cast<ListViewItem>().Single(i => i.Text == "Sales").Checked = true;
                Assert.True(databases.IsValid);
                Assert.Equal(new[] { "Sales" }, databases.Databases);
            }
        }

        [UiFact]
        public void TheImageTargetMustNotLieInAVolumeBackedUpAndTheFeaturePageWaitsForTheFeature()
        {
            UseFolder();
            string c = WindowsServerBackupHost.AddVolume("C:", "System", true, true);
            WindowsServerBackupHost.AddVolume("D:", "Data", false, false);
            var feature = new WindowsServerFeatureStep();
            var subjects = new BackupSubjectsStep();
            feature.SetBackupManager(subjects.GetBackupManager());
            // Before the feature is installed, the check throws and the feature page is not valid.
            // Clicking Install is what makes it valid.
            Assert.Throws<TorbeRo.Backup.Engine.WindowsServer.PowerShell.WindowsServerBackupFeatureNotInstalledException>(() => subjects.GetBackupManager().CheckFeatureInstalled());
            Assert.False(feature.IsValid);
            Find<Button>(feature, "btnInstall").PerformClick();
            Assert.True(feature.IsValid);

            subjects.SetSubjects(new System.Collections.Generic.List<string> { "C:" });
            subjects.LoadSubjects();
            Assert.True(subjects.IsValid);
            var target = new BackupTargetStep();
            target.SetSourceOptions(subjects.GetSourceOptions());
            target.SetSubjects(subjects.GetSelectedSubjects());
            target.SetBackupTarget(WindowsBackupTargets.LocalDiscSpace);
            // AddVolume returns the folder behind the volume. A target inside it lies in a volume
            // being backed up and is refused, while a folder outside it is accepted.
            target.SetTargetPath(Path.Combine(c, "Images"));
            Assert.False(target.IsValid);
            target.SetTargetPath(Path.Combine(EngineSettings.DefaultSettingsFolder, "Images"));
            Assert.True(target.IsValid);
            Assert.Equal(WindowsBackupTargets.LocalDiscSpace, target.GetBackupTarget());
        }

        [UiFact]
        public void UntickingAFileUnderATickedFolderOfTheSourceAccountExcludesIt()
        {
            string folder = UseFolder();
            var account = new FileSystemConnection { DisplayName = "Source", Bucket = Path.Combine(folder, "store") };
            foreach (string path in new[] { "docs/a.txt", "docs/b.txt" })
            {
                string file = Path.GetTempFileName();
                // Each file is stored under a key made from its history path, so the tree shows
                // one "docs" folder holding two files.
                new StorageAccess(account).Put(StoredObjectFormat.MakeKey(path, DateTime.UtcNow, false, false), StoredObjectFormat.Pack(file, false, null));
            }
            var source = new GarneVioSource { CloudConnection = account };
            // The page is not valid until Fill has loaded the tree and something is ticked.
            Assert.False(source.IsValid);
            source.Fill();
            var tree = Find<TreeView>(source, "tree");
            TreeNode docs = tree.Nodes.Cast<TreeNode>().Single();
            docs.Checked = true;
            // Ticking the folder selects it whole. Unticking one child keeps the folder as the
            // single selection and lists that child as an exclusion, rather than selecting the
            // remaining files one by one.
            docs.Nodes.Cast<TreeNode>().Single(n => n.Text == "b.txt").Checked = false;
            Assert.Equal(new[] { TorbeRo.Backup.Engine.PlanHistory.HistoryPathHelper.GetLocalPathFromHistory("docs") }, source.SelectedItems.Select(i => i.Path));
            Assert.Equal(new[] { TorbeRo.Backup.Engine.PlanHistory.HistoryPathHelper.GetLocalPathFromHistory("docs/b.txt") }, source.ExcludedItems.Select(i => i.Path));
        }
    }
}
