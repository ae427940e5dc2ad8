using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TorbeRo.Backup.Console;
using TorbeRo.Backup.Console.Controls;
using TorbeRo.Backup.Console.Controls.Pages;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;
using HistoryPathHelper = TorbeRo.Backup.Engine.PlanHistory.HistoryPathHelper;
using TorbeRo.Backup.Console.Controls.TabControl;
using TorbeRo.Backup.Engine.Plan.Exchange;
using TorbeRo.Backup.Engine.Plan.VM;
using TorbeRo.Backup.Engine.Status.Error;
using TorbeRo.Backup.VM;
using TorbeRo.Stubs;
using TorbeRo.Backup.Console.Wizard.Base;
using TorbeRo.Backup.Console.Wizard.Restore;
using TorbeRo.Wizard;
using Xunit;
using static TorbeRo.Tests.Ui;

namespace TorbeRo.Tests.Console
{
    [Collection("settings folder")]
    public class StorageBrowserTests
    {
        private static readonly DateTime T1 = new DateTime(2026, 3, 1, 10, 0, 0, DateTimeKind.Utc);

        private static FileSystemConnection UseAccount()
        {
            EngineSettings.DefaultSettingsFolder = Path.Combine(Path.GetTempPath(), "storage-" + Guid.NewGuid().ToString("N"));
            var account = new FileSystemConnection { DisplayName = "Local", Bucket = Path.Combine(EngineSettings.DefaultSettingsFolder, "store") };
            EngineSettings.Instance.Accounts.Add(account);
            return account;
        }

        /// <summary>
        /// The account saved, and the stand-ins in the settings folder, as the runner's engines find them.
        /// </summary>
        private static FileSystemConnection UseSavedAccount()
        {
            var account = UseAccount();
            EngineSettings.Save();
            StandInSettings.UseSettingsFolder(EngineSettings.DefaultSettingsFolder);
            return account;
        }

        private static void Store(BaseConnection account, string historyPath, DateTime modified, string text)
        {
            string source = Path.GetTempFileName();
            File.WriteAllText(source, text);
            string packed = StoredObjectFormat.Pack(source, true, null);
            new StorageAccess(account).Put(StoredObjectFormat.MakeKey(historyPath, modified, true, false), packed);
        }

        [UiFact]
        public void TheStorageTabShowsTheFilesAndVersionsRefreshesAndRestoresFromANode()
        {
            var account = UseAccount();
            Store(account, "docs/a.txt", T1, "one");
            Store(account, "docs/a.txt", T1.AddDays(1), "two, longer");
            using (var form = new ConsoleForm())
            {
                form.Show();
                form.MainControl.SelectTab(MainControlTab.Storage);
                VersionControl page = form.MainControl.versionControlPage;
                page.Refresh();
                var root = (BackupNodeBase)page.tree.Nodes.Cast<TreeNode>().Single();
                page.tree.SelectedNode = root;
                Pump(() => root.Nodes.Count == 1 && root.Nodes[0].Text == "docs");
                var docs = (BackupNodeBase)root.Nodes[0];
                page.tree.SelectedNode = docs;
                var files = page.filesBackupControl.virtualListView;
                Pump(() => files.Count == 1 && files.GetItem(0) is FileVersionItem);
                Assert.Equal("a.txt", files.GetItem(0).GetSubItems()[0]);

                files.LV.SelectedIndices.Add(0);
                Pump(() => page.filesBackupControl.versionsView.Items.Count == 2 && page.filesBackupControl.versionsView.Items[0].Text == "a.txt");
                Assert.Equal(new[] { T1.AddDays(1), T1 }, page.filesBackupControl.versionsView.Items.Cast<VersionListItem>().Select(v => v.GetVersion().ModifiedUtc));

                Store(account, "docs/b.txt", T1, "new");
                Assert.True(page.mnuRefresh.Visible && page.mnuRestore.Visible);
                page.mnuRefresh.PerformClick();
                Pump(() => files.Count == 2);
                Assert.Equal(new[] { "a.txt", "b.txt" }, Enumerable.Range(0, 2).Select(i => files.GetItem(i).GetSubItems()[0]).OrderBy(n => n));
                // A click on the list's last column (Encrypted) sorts the files by it.
                typeof(ListView).GetMethod("OnColumnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(files.LV, new object[] { new ColumnClickEventArgs(4) });
                Assert.Equal(files.LV.Columns.Count, files.GetItem(0).GetSubItems().Length);

                files.LV.SelectedIndices.Clear();
                RestorePlan plan;
                // The restore wizard opens with the node's plan; it is taken through to Finish as it stands.
                using (FinishWizard(null))
                {
                    plan = (RestorePlan)page.Restore(docs);
                }
                Assert.Equal(HistoryPathHelper.GetLocalPathFromHistory("docs"), plan.Items.Single().Path);
                Assert.Equal(account.ID, plan.ConnectionID);
                Assert.Contains(PlanManager.GetPlans(), p => p.ID == plan.ID && p is RestorePlan);
                Pump(() => !docs.IsLoading && !root.IsLoading);
            }
        }
    
        [UiFact]
        public void CatalogsReadTheStoredLayoutsAndSkipOtherKeys()
        {
            var account = UseAccount();
            Store(account, "$SystemImage$/WindowsImageBackup/PC/Set1/C/a.vhd", T1, "12345");
            Store(account, "$SystemImage$/WindowsImageBackup/PC/Set1/C/b.vhd", T1, "123");
            Store(account, "$SystemImage$/WindowsImageBackup/PC/Set1/C/a.vhd", T1.AddDays(1), "1234567");
            new StorageAccess(account).Put("$SystemImage$/WindowsImageBackup/PC/Set1/C/c.vhd/notaversion", Path.GetTempFileName());

            var images = SystemImageCatalog.Create(account, null).GetImages();
            Assert.Equal(new[] { T1, T1.AddDays(1) }, images.Select(i => i.GetDate()));
            long a1 = new StorageAccess(account).List().Where(k => k.Contains("a.vhd")).Select(k => new StorageAccess(account).GetSize(k)).Min();
            long a2 = new StorageAccess(account).List().Where(k => k.Contains("a.vhd")).Select(k => new StorageAccess(account).GetSize(k)).Max();
            long b = new StorageAccess(account).List().Where(k => k.Contains("b.vhd")).Select(k => new StorageAccess(account).GetSize(k)).Single();
            Assert.Equal(new[] { a1 + b, a2 + b }, images.Select(i => i.GetTotalSize()));
            Assert.Equal(a2, images[1].GetDifferentialSize());
        }
    
        private class Esxi : BackupVirtualMachinesESXi
        {
            public Esxi(BackupVirtualMachinesESXiPlan plan) : base(plan) { }
            public void Run() { Initialize(); Execute(); BaseError e; ComputeExecutionStatus(false, out e); Dispose(); }
        }

        private class HyperV : BackupVirtualMachinesHyperV
        {
            public HyperV(BackupVirtualMachinesHyperVPlan plan) : base(plan) { }
            public void Run() { Initialize(); Execute(); BaseError e; ComputeExecutionStatus(false, out e); Dispose(); }
        }

        private class Image : BackupSystemImage
        {
            public Image(BackupSystemImagePlan plan) : base(plan) { }
            public void Run() { Initialize(); Execute(); BaseError e; ComputeExecutionStatus(false, out e); Dispose(); }
        }

        private static T Saved<T>(T plan, BaseConnection account) where T : BasePlan
        {
            plan.Name = typeof(T).Name;
            plan.ConnectionID = account.ID;
            PlanStore.Save(plan);
            return plan;
        }

        /// <summary>
        /// Takes the restore wizard, once it opens, through to Finish; a destination given is set on its Destination page.
        /// </summary>
        private static Timer FinishWizard(string destination)
        {
            var drive = new Timer { Interval = 100 };
            drive.Tick += (s, e) =>
            {
                WizardForm wizard = Application.OpenForms.OfType<WizardForm>().FirstOrDefault();
                if (wizard == null || wizard.CurrentStep == null)
                    return;
                drive.Stop();
                for (int i = 0; i < 30 && !(wizard.CurrentStep is Finish); i++)
                {
                    if (destination != null && wizard.CurrentStep is Destination)
                        ((Destination)wizard.CurrentStep).Path = destination;
                    wizard.MoveNext();
                }
                if (wizard.CurrentStep is Finish)
                    wizard.MoveNext();
                else
                    wizard.Dispose();
            };
            drive.Start();
            return drive;
        }

        /// <summary>
        /// On the Storage tab, selects a node at each level (picked among the children its parent loaded), restores from
        /// the last one through the restore wizard taken to Finish with the folder as destination, and runs the plan saved.
        /// </summary>
        private static RestorePlan RestoreFromNode(string destination, params Func<TreeNode, bool>[] path)
        {
            PlanManager.GetPlans().ToList().ForEach(PlanManager.DeletePlan); // plan cards would wait for the main window's start
            Directory.CreateDirectory(destination);
            using (var form = new ConsoleForm())
            {
                form.Show();
                form.MainControl.SelectTab(MainControlTab.Storage);
                VersionControl page = form.MainControl.versionControlPage;
                TreeNodeCollection children = page.tree.Nodes;
                BackupNodeBase node = null;
                foreach (var pick in path)
                {
                    Pump(() => children.Cast<TreeNode>().Any(pick));
                    node = (BackupNodeBase)children.Cast<TreeNode>().Single(pick);
                    page.tree.SelectedNode = node;
                    children = node.Nodes;
                }
                using (FinishWizard(destination))
                {
                    page.Restore(node);
                }
                Pump(() => !node.IsLoading);
            }
            RestorePlan plan = PlanManager.GetPlans().OfType<RestorePlan>().Single();
            Assert.True(SavedPlanRun.Restore(plan));
            return plan;
        }

        [UiFact]
        public void RestoreFromAnExchangeNodeBringsBackTheDatabaseFiles()
        {
            var account = UseSavedAccount();
            string folder = Directory.CreateDirectory(Path.Combine(EngineSettings.DefaultSettingsFolder, "exch/logs")).Parent.FullName;
            File.WriteAllText(Path.Combine(folder, "logs/E00.log"), "log");
            File.WriteAllText(Path.Combine(folder, "mail.edb"), "mail data");
            var exchange = new BackupExchangePlan();
            exchange.Databases.Add(new Database { Name = "mail", DataFilePath = Path.Combine(folder, "mail.edb"), LogFolderPath = Path.Combine(folder, "logs") });
            new TorbeRo.Tests.Runner.DatabaseJobsTests.Exchange(Saved(exchange, account)).Run();
            string target = Path.Combine(EngineSettings.DefaultSettingsFolder, "restored");

            RestorePlan plan = RestoreFromNode(target, n => true, n => n is ExchangeServerNode, n => n is ExchangeDatabaseNode);
            Assert.Equal(HistoryPathHelper.GetLocalPathFromHistory("Exchange/" + TorbeRo.Backup.Engine.BackupEngine.Exchange.HostInfo.GetHostName()), plan.Items.Single().Path);
            Assert.Equal("mail data", File.ReadAllText(Directory.GetFiles(target, "mail.edb", SearchOption.AllDirectories).Single()));
        }

        [UiFact]
        public void RestoreFromAHyperVMachineNodeBringsBackTheMachinesFiles()
        {
            var account = UseSavedAccount();
            VmHost.CreateServer(Environment.MachineName, VmHost.HyperV, "10.0", null, null);
            VmHost.AddHost(Environment.MachineName, Environment.MachineName, 1);
            File.WriteAllText(Path.Combine(VmHost.AddMachine(Environment.MachineName, Environment.MachineName, "dc", VMPowerStates.poweredOn), "dc.vhdx"), "dc disk");
            new HyperV(Saved(new BackupVirtualMachinesHyperVPlan { VMBackupType = VMBackupTypes.AllPowerdOn }, account)).Run();
            string target = Path.Combine(EngineSettings.DefaultSettingsFolder, "restored");

            RestorePlan plan = RestoreFromNode(target, n => true, n => n is HyperVHostsNode, n => n.Text == Environment.MachineName, n => n.Text == "dc");
            Assert.Equal(RestorePlanType.HyperV, plan.RestorePlanType);
            Assert.Equal("dc disk", File.ReadAllText(Directory.GetFiles(target, "dc.vhdx", SearchOption.AllDirectories).Single()));
        }

        [UiFact]
        public void TheCatalogsBrowseWhatTheEnginesStored()
        {
            var account = UseSavedAccount();
            string folder = EngineSettings.DefaultSettingsFolder;
            SqlServerHost.CreateInstance("SQL1", new Version(15, 0), "SQL Server", false, true);
            File.WriteAllText(Path.Combine(SqlServerHost.CreateDatabase("SQL1", "db1", false, "FULL"), "db1.mdf"), "db1");
            var sql = Saved(new BackupDatabasePlan { InstanceName = "SQL1", WindowsAuthentication = true, DatabaseSelectionType = DatabaseSelectionType.Specific, Databases = { "db1" } }, account);
            foreach (var type in new[] { TorbeRo.Backup.Engine.Plan.BackupType.Full, TorbeRo.Backup.Engine.Plan.BackupType.Diff })
            {
                new TorbeRo.Tests.Runner.DatabaseJobsTests.Sql(sql, type).Run();
                System.Threading.Thread.Sleep(1100);
            }
            var exchange = new BackupExchangePlan();
            Directory.CreateDirectory(Path.Combine(folder, "exch/logs"));
            File.WriteAllText(Path.Combine(folder, "exch/logs/E00.log"), "log");
            File.WriteAllText(Path.Combine(folder, "exch/mail.edb"), "data");
            exchange.Databases.Add(new Database { Name = "mail", DataFilePath = Path.Combine(folder, "exch/mail.edb"), LogFolderPath = Path.Combine(folder, "exch/logs") });
            new TorbeRo.Tests.Runner.DatabaseJobsTests.Exchange(Saved(exchange, account)).Run();
            VmHost.CreateServer("esx1", VmHost.ESXi, "6.7", "root", "pw");
            VmHost.AddHost("esx1", "esx1", 1);
            File.WriteAllText(Path.Combine(VmHost.AddMachine("esx1", "esx1", "web", VMPowerStates.poweredOn), "web.vmdk"), "web disk");
            new Esxi(Saved(new BackupVirtualMachinesESXiPlan { ConnectionHost = "esx1", Login = "root", Password = "pw", VMBackupType = VMBackupTypes.AllVms }, account)).Run();
            VmHost.CreateServer(Environment.MachineName, VmHost.HyperV, "10.0", null, null);
            VmHost.AddHost(Environment.MachineName, Environment.MachineName, 1);
            File.WriteAllText(Path.Combine(VmHost.AddMachine(Environment.MachineName, Environment.MachineName, "dc", VMPowerStates.poweredOn), "dc.vhdx"), "dc");
            new HyperV(Saved(new BackupVirtualMachinesHyperVPlan { VMBackupType = VMBackupTypes.AllPowerdOn }, account)).Run();
            WindowsServerBackupHost.InstallFeature();
            File.WriteAllText(Path.Combine(WindowsServerBackupHost.AddVolume("C:", "System", true, true), "boot.ini"), "boot");
            var image = Saved(new BackupSystemImagePlan(), account);
            image.BackupSubjects.Add("C:");
            new Image(image).Run();

            var backups = SqlDatabaseCatalog.Load(account, null).Instances.Single().Databases.Single().GetDatabases().Single().GetBackups();
            Assert.Equal(new[] { TorbeRo.Backup.Engine.Plan.BackupType.Differential, TorbeRo.Backup.Engine.Plan.BackupType.Full }, backups.Select(b => b.BackupType).ToArray());
            var host = ExchangeServerCatalog.Load(account, null).Databases.Single();
            Assert.Equal(TorbeRo.Backup.Engine.BackupEngine.Exchange.HostInfo.GetHostName(), host.GetName());
            Assert.Equal(new[] { "E00.log", "mail.edb", "metadata.xml" }, host.StorageGroups.Single().Databases.Select(f => f.GetName()).OrderBy(n => n));
            Assert.Equal("web", VMwareHostProvider.Create(account, null).GetHosts().Single().GetVirtualMachines().Single().GetName());
            Assert.Equal("dc", HyperVCatalog.Create(account, null).GetHosts().Single().GetVirtualMachines().Single().GetName());
            Assert.Single(SystemImageCatalog.Create(account, null).GetImages());
            PlanManager.GetPlans().ToList().ForEach(PlanManager.DeletePlan); // plan cards would wait for the main window's start
            using (var form = new ConsoleForm())
            {
                form.Show();
                form.MainControl.SelectTab(MainControlTab.Storage);
                VersionControl page = form.MainControl.versionControlPage;
                var root = (BackupNodeBase)page.tree.Nodes.Cast<TreeNode>().Single();
                page.tree.SelectedNode = root;
                Pump(() => !root.IsLoading && root.Nodes.Count > 1);
                Assert.Equal(new[] { "SqlServerNode", "ExchangeServerNode", "SystemImageNode", "VMwareHostsNode", "HyperVHostsNode" }, root.Nodes.Cast<TreeNode>().Select(n => n.GetType().Name));
            }
        }
    }
}
