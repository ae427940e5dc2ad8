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
using Xunit;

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

        private static void Store(BaseConnection account, string historyPath, DateTime modified, string text)
        {
            string source = Path.GetTempFileName();
            File.WriteAllText(source, text);
            string packed = StoredObjectFormat.Pack(source, true, null);
            new StorageAccess(account).Put(StoredObjectFormat.MakeKey(historyPath, modified, true, false), packed);
        }

        private static void Pump(Func<bool> done)
        {
            for (int i = 0; i < 200 && !done(); i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        [Fact]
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

                files.LV.SelectedIndices.Clear();
                var plan = (RestorePlan)page.Restore(docs);
                Assert.Equal(HistoryPathHelper.GetLocalPathFromHistory("docs"), plan.Items.Single().Path);
                Assert.Equal(account.ID, plan.ConnectionID);
                Assert.Contains(PlanManager.GetPlans(), p => p.ID == plan.ID && p is RestorePlan);
                Pump(() => !docs.IsLoading && !root.IsLoading);
            }
        }
    
        [Fact]
        public void CatalogsReadTheStoredLayoutsAndSkipOtherKeys()
        {
            var account = UseAccount();
            Store(account, "$SystemImage$/WindowsImageBackup/PC/Set1/C/a.vhd", T1, "12345");
            Store(account, "$SystemImage$/WindowsImageBackup/PC/Set1/C/b.vhd", T1, "123");
            Store(account, "$SystemImage$/WindowsImageBackup/PC/Set1/C/a.vhd", T1.AddDays(1), "1234567");
            Store(account, "$MSSQL$/SQL1/Sales/Sales_1.bak", T1, "full");
            Store(account, "$MSSQL$/SQL1/Sales/Sales_2.DIF", T1.AddHours(1), "diff");
            new StorageAccess(account).Put("$MSSQL$/SQL1/Sales/Sales_3.trn/notaversion", Path.GetTempFileName());

            var images = SystemImageCatalog.Create(account, null).GetImages();
            Assert.Equal(new[] { T1, T1.AddDays(1) }, images.Select(i => i.GetDate()));
            long a1 = new StorageAccess(account).List().Where(k => k.Contains("a.vhd")).Select(k => new StorageAccess(account).GetSize(k)).Min();
            long a2 = new StorageAccess(account).List().Where(k => k.Contains("a.vhd")).Select(k => new StorageAccess(account).GetSize(k)).Max();
            long b = new StorageAccess(account).List().Where(k => k.Contains("b.vhd")).Select(k => new StorageAccess(account).GetSize(k)).Single();
            Assert.Equal(new[] { a1 + b, a2 + b }, images.Select(i => i.GetTotalSize()));
            Assert.Equal(a2, images[1].GetDifferentialSize());

            var database = SqlDatabaseCatalog.Load(account, null).Instances.Single().Databases.Single();
            Assert.Equal("Sales", database.GetName());
            var backups = database.GetDatabases().Single().GetBackups().OrderBy(x => x.Date).ToList();
            Assert.Equal(new[] { TorbeRo.Backup.Engine.Plan.BackupType.Full, TorbeRo.Backup.Engine.Plan.BackupType.Differential }, backups.Select(x => x.BackupType).ToArray());
        }
    }
}
