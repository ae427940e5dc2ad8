using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Wizard.Base;
using TorbeRo.Backup.Console.Wizard.BackupDatabase;
using TorbeRo.Backup.Console.Wizard.Common;
using TorbeRo.Backup.Console.Wizard.Restore;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Base.Schedule;
using TorbeRo.Wizard;
using HistoryPathHelper = TorbeRo.Backup.Engine.PlanHistory.HistoryPathHelper;
using Xunit;

namespace TorbeRo.Tests.Console
{
    /// <summary>
    /// Shares the collection with the other tests that set the static settings folder.
    /// </summary>
    [Collection("settings folder")]
    public class RestoreWizardTests : IDisposable
    {
        /// <summary>
        /// Exposes the protected wizard and pages. Steps is in the order that the Shown strings of
        /// the page test spell out, so changing that order means changing those strings.
        /// </summary>
        private class New : RestoreWizardForm
        {
            public New(BackupContext context) : base(context) { }
            public WizardForm Form { get { return Wizard; } }
            public WizardStep[] Steps { get { return new WizardStep[] { DatabaseInstanceStep, DatabasesStep, DatabaseOptionsStep, DatabaseFilesOptionsStep, VMwareHostStep, VirtualMachinesStep, VMwareOptionsStep, DestinationStep, SourceStep }; } }
            public RestoreTypeStep Kind { get { return RestoreKindStep; } }
            public DataTypeStep DataType { get { return DataTypeChoiceStep; } }
            /// <summary>
            /// Also includes the storage and data type pages, whose titles are checked along with
            /// the others.
            /// </summary>
            public WizardStep[] Headed { get { return Steps.Concat(new WizardStep[] { manageBucketStep, DataTypeChoiceStep }).ToArray(); } }
        }

        private class Edit : RestorePlanViewModel
        {
            public Edit(BackupContext context, BaseRestorePlan plan) : base(context, plan) { }
            public WizardForm Form { get { return Wizard; } }
        }

        /// <summary>
        /// A fixed UTC time, so that keys made from it are the same on every run.
        /// </summary>
        private static readonly DateTime T1 = new DateTime(2026, 3, 1, 10, 0, 0, DateTimeKind.Utc);
        private readonly FileSystemConnection account;
        private readonly string target;

        /// <summary>
        /// xUnit builds a new instance for each test. Every test therefore gets its own folder and
        /// restore target, and an account holding one stored file, docs/a.txt. The settings are
        /// saved so that the engine can find the account when it reads them.
        /// </summary>
        public RestoreWizardTests()
        {
            EngineSettings.DefaultSettingsFolder = Path.Combine(Path.GetTempPath(), "restorewiz-" + Guid.NewGuid().ToString("N"));
            target = Directory.CreateDirectory(Path.Combine(EngineSettings.DefaultSettingsFolder, "restored")).FullName;
            account = new FileSystemConnection { DisplayName = "Local", Bucket = Path.Combine(EngineSettings.DefaultSettingsFolder, "store") };
            EngineSettings.Instance.Accounts.Add(account);
            EngineSettings.Save();
            Store("docs/a.txt");
        }

        /// <summary>
        /// Disposes any wizard still open, including one left open by a failed assertion, so that
        /// later UI tests do not find it in Application.OpenForms.
        /// </summary>
        public void Dispose()
        {
            foreach (Form form in Application.OpenForms.OfType<WizardForm>().ToList())
                form.Dispose();
        }

        private void Store(string historyPath)
        {
            string source = Path.GetTempFileName();
            File.WriteAllText(source, "data");
            // Every file stored this way holds "data", which is the text the files restore checks
            // for.
            new StorageAccess(account).Put(StoredObjectFormat.MakeKey(historyPath, T1, true, false), StoredObjectFormat.Pack(source, true, null));
        }

        /// <summary>
        /// Moves forward until a page of type T is current. If a page refuses to move on, the
        /// NotSame assertion fails the test instead of looping forever.
        /// </summary>
        private static T To<T>(WizardForm form) where T : WizardStep
        {
            while (!(form.CurrentStep is T))
            {
                WizardStep step = form.CurrentStep;
                form.MoveNext();
                Assert.NotSame(step, form.CurrentStep);
            }
            return (T)form.CurrentStep;
        }

        private static T Find<T>(Control page, string name) where T : Control
        {
            return (T)page.Controls.Find(name, true).Single();
        }

        [UiFact]
        public void TheWizardSavesANewFilesRestorePlanWithItsSourceAndDestination()
        {
            var wizard = new New(new BackupContext(account, null, false));
            WizardForm form = wizard.Form;
            form.Show();
            Assert.Equal(account.ID, To<SelectStorage>(form).Connection.ID);
            To<RestorePlanName>(form).PlanName = "Documents back";
            To<RestoreTypeStep>(form);
            // With only plain files stored, the data type page is not shown.
            Assert.False(wizard.DataType.ShowStep);
            Find<TreeView>(To<Source>(form), "tvSource").Nodes.Cast<TreeNode>().Single(n => n.Text == "docs").Checked = true;
            Destination destination = To<Destination>(form);
            // An empty path is refused, so MoveNext stays on the Destination page until a real
            // folder is given.
            destination.UseOriginalLocaiton = false;
            destination.Path = string.Empty;
            form.MoveNext();
            Assert.Same(destination, form.CurrentStep);
            destination.Path = target;
            To<RestoreScheduleStep>(form).ScheduleObject = new ScheduleSettings { Enabled = true, RecurType = RecurType.Daily, Hour = 3 };
            To<Finish>(form);
            form.MoveNext();
            Assert.Equal(DialogResult.OK, form.DialogResult);

            RestorePlan plan = (RestorePlan)PlanManager.GetPlans().Single();
            Assert.Equal("Documents back", plan.Name);
            Assert.Equal(account.ID, plan.ConnectionID);
            Assert.Equal(RestorePlanType.Files, plan.RestorePlanType);
            Assert.Equal(HistoryPathHelper.GetLocalPathFromHistory("docs"), plan.Items.Single().Path);
            Assert.Equal(target, plan.Destination);
            Assert.False(plan.RestoreToOriginalLocation);
            Assert.Equal(RecurType.Daily, plan.Schedule.RecurType);
            Assert.Equal(3, plan.Schedule.Hour);

            // Runs the plan as read back from the store, which shows that what the wizard saved is
            // enough to restore.
            Assert.True(SavedPlanRun.Restore(plan));
            Assert.Equal("data", File.ReadAllText(Directory.GetFiles(target, "a.txt", SearchOption.AllDirectories).Single()));
        }

        [UiFact]
        public void APointInTimeRestorePlanBringsBackTheVersionOfThatTime()
        {
            account.Path = account.Bucket;
            EngineSettings.Save();
            string source = Directory.CreateDirectory(Path.Combine(EngineSettings.DefaultSettingsFolder, "src")).FullName;
            File.WriteAllText(Path.Combine(source, "a.txt"), "first");
            var backup = new Plan { Name = "Files", ConnectionID = account.ID };
            backup.Items.Add(new PlanItem { Path = source });
            PlanStore.Save(backup);
            Assert.Equal(TorbeRo.Backup.Engine.Status.ExecutionStatus.Success, SavedPlanRun.Backup(backup));
            // Waits over a second on each side, so the chosen time is more than a second apart
            // from both backups.
            System.Threading.Thread.Sleep(1100);
            DateTime between = DateTime.Now;
            System.Threading.Thread.Sleep(1100);
            File.WriteAllText(Path.Combine(source, "a.txt"), "second, changed");
            Assert.Equal(TorbeRo.Backup.Engine.Status.ExecutionStatus.Success, SavedPlanRun.Backup(backup));

            var wizard = new New(new BackupContext(account, null, false));
            WizardForm form = wizard.Form;
            form.Show();
            To<RestorePlanName>(form).PlanName = "As it was";
            RestoreTypeStep kind = To<RestoreTypeStep>(form);
            kind.Type = RestoreType.ToPointInTime;
            kind.PointInTime = between;
            // The top node of the source tree is the first segment of the history path made from
            // the local folder.
            string top = HistoryPathHelper.GetHistoryPathFromLocal(source, null, null).Split('/')[0];
            Find<TreeView>(To<Source>(form), "tvSource").Nodes.Cast<TreeNode>().Single(n => n.Text == top).Checked = true;
            Destination destination = To<Destination>(form);
            destination.UseOriginalLocaiton = false;
            destination.Path = target;
            To<Finish>(form);
            form.MoveNext();

            RestorePlan plan = PlanManager.GetPlans().OfType<RestorePlan>().Single();
            Assert.Equal(RestoreType.PointInTime, plan.RestoreType);
            Assert.True(SavedPlanRun.Restore(plan));
            // The restore recreates the history path under the target, and must bring back the
            // first version's text, not the later one.
            Assert.Equal("first", File.ReadAllText(Path.Combine(target, HistoryPathHelper.GetHistoryPathFromLocal(source, null, null), "a.txt")));
        }

        [UiFact]
        public void TheWizardSavesASqlDatabaseRestorePlanThatTheRunnerRestores()
        {
            TorbeRo.Stubs.StandInSettings.UseSettingsFolder(EngineSettings.DefaultSettingsFolder);
            TorbeRo.Stubs.SqlServerHost.CreateInstance("SQL1", new Version(15, 0), "SQL Server", false, true);
            // CreateDatabase returns the database's folder. Its file is overwritten with "lost"
            // after the backup, so the restore is seen to bring back "sales".
            string data = Path.Combine(TorbeRo.Stubs.SqlServerHost.CreateDatabase("SQL1", "Sales", false, "FULL"), "Sales.mdf");
            File.WriteAllText(data, "sales");
            var backup = new BackupDatabasePlan { Name = "Sales", ConnectionID = account.ID, InstanceName = "SQL1", WindowsAuthentication = true, DatabaseSelectionType = DatabaseSelectionType.Specific, Databases = { "Sales" } };
            PlanStore.Save(backup);
            Assert.Equal(TorbeRo.Backup.Engine.Status.ExecutionStatus.Success, new TorbeRo.Tests.Runner.DatabaseJobsTests.Sql(backup, BackupType.Full).Run().Mode);
            File.WriteAllText(data, "lost");

            var wizard = new New(new BackupContext(account, null, false));
            WizardForm form = wizard.Form;
            form.Show();
            To<RestorePlanName>(form).PlanName = "Sales back";
            To<DataTypeStep>(form).TypeOfData = RestorePlanType.Database;
            // Only one database is stored, so the first child of the instance node is that
            // database.
            Find<TreeView>(To<Source>(form), "tvSource").Nodes.Cast<TreeNode>().Single(n => n.Text == "SQL1").Nodes[0].Checked = true;
            To<DatabasesToRestore>(form).Overwrite = true;
            To<Finish>(form);
            form.MoveNext();

            var plan = PlanManager.GetPlans().OfType<RestoreDatabasePlan>().Single();
            Assert.Equal("Sales", plan.Databases.Single().DatabaseName);
            Assert.True(plan.Overwrite);
            Assert.True(SavedPlanRun.Restore(plan));
            Assert.Equal("sales", File.ReadAllText(data));
        }

        [UiFact]
        public void TheWizardSavesAVMwareRestorePlanThatTheRunnerRestores()
        {
            TorbeRo.Stubs.StandInSettings.UseSettingsFolder(EngineSettings.DefaultSettingsFolder);
            TorbeRo.Stubs.VmHost.CreateServer("esx1", TorbeRo.Stubs.VmHost.ESXi, "6.7", "root", "pw");
            TorbeRo.Stubs.VmHost.AddHost("esx1", "esx1", 2);
            string disk = Path.Combine(TorbeRo.Stubs.VmHost.AddMachine("esx1", "esx1", "db", TorbeRo.Backup.VM.VMPowerStates.poweredOff), "db.vmdk");
            File.WriteAllText(disk, "db disk");
            var backup = new TorbeRo.Backup.Engine.Plan.VM.BackupVirtualMachinesESXiPlan { Name = "VMs", ConnectionID = account.ID, ConnectionHost = "esx1", Login = "root", Password = "pw", VMBackupType = TorbeRo.Backup.Engine.Plan.VM.VMBackupTypes.AllVms };
            PlanStore.Save(backup);
            TorbeRo.Backup.Engine.Status.Error.BaseError error;
            Assert.Equal(TorbeRo.Backup.Engine.Status.ExecutionStatus.Success, new TorbeRo.Tests.Runner.VmAndImageTests.Esxi(backup).RunBehindGate(out error));
            File.WriteAllText(disk, "lost");

            var wizard = new New(new BackupContext(account, null, false));
            WizardForm form = wizard.Form;
            form.Show();
            To<RestorePlanName>(form).PlanName = "VM back";
            To<DataTypeStep>(form).TypeOfData = RestorePlanType.VMware;
            var host = To<TorbeRo.Backup.Console.Wizard.VMWareBackup.SelectHost>(form);
            host.Server = "esx1";
            host.Login = "root";
            host.Password = "pw";
            Find<TreeView>(To<Source>(form), "tvSource").Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "db").Checked = true;
            var machines = To<VirtualMachinesToRestore>(form);
            var overwrite = Find<CheckBox>(machines, "chkOverwriteDatabase");
            // The overwrite box must lie clear of the grid.
            Assert.False(overwrite.Bounds.IntersectsWith(Find<DataGridView>(machines, "grid").Bounds));
            overwrite.Checked = true;
            To<Finish>(form);
            form.MoveNext();

            var plan = PlanManager.GetPlans().OfType<TorbeRo.Backup.Engine.Plan.VM.RestoreVirtualMachinesESXiPlan>().Single();
            Assert.Equal("db", plan.VirtualMachines.Single().VMName);
            Assert.True(SavedPlanRun.Restore(plan));
            Assert.Equal("db disk", File.ReadAllText(disk));
        }

        [UiFact]
        public void TheWizardSavesASystemImageRestorePlanThatTheRunnerRestoresToAFolder()
        {
            TorbeRo.Stubs.StandInSettings.UseSettingsFolder(EngineSettings.DefaultSettingsFolder);
            // The feature must be installed before an image backup can run.
            TorbeRo.Stubs.WindowsServerBackupHost.InstallFeature();
            string windows = Directory.CreateDirectory(Path.Combine(TorbeRo.Stubs.WindowsServerBackupHost.AddVolume("C:", "System", true, true), "Windows")).FullName;
            File.WriteAllText(Path.Combine(windows, "kernel.sys"), "kernel");
            var backup = new BackupSystemImagePlan { Name = "Image", ConnectionID = account.ID };
            backup.BackupSubjects.Add("C:");
            PlanStore.Save(backup);
            TorbeRo.Backup.Engine.Status.Error.BaseError error;
            Assert.Equal(TorbeRo.Backup.Engine.Status.ExecutionStatus.Success, new TorbeRo.Tests.Runner.VmAndImageTests.Image(backup).RunBehindGate(out error));

            var wizard = new New(new BackupContext(account, null, false));
            WizardForm form = wizard.Form;
            form.Show();
            To<RestorePlanName>(form).PlanName = "System image";
            To<DataTypeStep>(form).TypeOfData = RestorePlanType.BareMetal;
            // Only one image is stored, so the first node is that image.
            Find<TreeView>(To<Source>(form), "tvSource").Nodes[0].Checked = true;
            Destination destination = To<Destination>(form);
            destination.UseOriginalLocaiton = false;
            destination.Path = target;
            To<Finish>(form);
            form.MoveNext();

            var plan = PlanManager.GetPlans().OfType<RestorePlan>().Single();
            Assert.Equal(RestorePlanType.BareMetal, plan.RestorePlanType);
            Assert.True(SavedPlanRun.Restore(plan));
            Assert.Equal("kernel", File.ReadAllText(Directory.GetFiles(target, "kernel.sys", SearchOption.AllDirectories).Single()));
        }

        [UiFact]
        public void EditingARestorePlanOpensWithItsValuesAndSavesAChange()
        {
            var saved = new RestorePlan { Name = "Documents back", ConnectionID = account.ID, RestorePlanType = RestorePlanType.Files, Destination = target };
            // Saved directly through PlanManager, so the edit view is tested without the new-plan
            // wizard.
            saved.Items.Add(PlanItemFactory.Create(HistoryPathHelper.GetLocalPathFromHistory("docs")));
            PlanManager.SavePlan(saved);

            var wizard = new Edit(new BackupContext(account, null, false), (BaseRestorePlan)PlanManager.GetPlans().Single());
            WizardForm form = wizard.Form;
            form.Show();
            RestorePlanName name = To<RestorePlanName>(form);
            Assert.Equal("Documents back", name.PlanName);
            name.PlanName = "Documents to the archive";
            Assert.True(Find<TreeView>(To<Source>(form), "tvSource").Nodes.Cast<TreeNode>().Single(n => n.Text == "docs").Checked);
            Assert.Equal(target, To<Destination>(form).Path);
            To<Finish>(form);
            form.MoveNext();

            RestorePlan edited = (RestorePlan)PlanManager.GetPlans().Single();
            // The same ID means the edit replaced the saved plan rather than adding a second one.
            Assert.Equal(saved.ID, edited.ID);
            Assert.Equal("Documents to the archive", edited.Name);
            Assert.Equal(target, edited.Destination);
            Assert.Equal(HistoryPathHelper.GetLocalPathFromHistory("docs"), edited.Items.Single().Path);
        }

        [UiFact]
        public void ThePagesShownFollowTheDataTypeAndRestoreType()
        {
            // Database and VM keys are stored beside the files, so those data types are offered
            // and the data type page shows.
            Store("$MSSQL$/SQL1/Sales/Sales_1.bak");
            Store("$VM$/esx1/web/web.vmdk");
            var wizard = new New(new BackupContext(account, null, false));
            Assert.True(wizard.DataType.ShowStep);
            // Each page heads with a title of its own.
            var titles = wizard.Headed.Select(s => s.Title).ToList();
            Assert.DoesNotContain(titles, string.IsNullOrEmpty);
            // No title is empty, and no two pages share one.
            Assert.Equal(titles.Count, titles.Distinct().Count());
            // Shown: instance, database list, database options, database files options, host, machines, VM options, destination, source.
            var expected = new[]
            {
                new { Type = RestorePlanType.Database, Shown = "111000001" },
                new { Type = RestorePlanType.DatabaseFiles, Shown = "000100001" },
                new { Type = RestorePlanType.VMware, Shown = "000011101" },
                new { Type = RestorePlanType.Files, Shown = "000000011" },
            };
            foreach (var row in expected)
            {
                wizard.SetPlanType(row.Type);
                Assert.Equal(row.Type, wizard.DataType.TypeOfData);
                // Switching to point in time and back must leave the pages exactly as the data
                // type alone decides.
                wizard.SetRestoreType(RestoreType.ToPointInTime);
                wizard.SetRestoreType(RestoreType.Default);
                Assert.Equal(row.Shown, string.Concat(wizard.Steps.Select(s => s.ShowStep ? "1" : "0")));
            }
            // With no system image stored, neither image kind is offered.
            wizard.SetPlanType(RestorePlanType.SystemState);
            Assert.Equal(RestorePlanType.Files, wizard.DataType.TypeOfData);
        }
    }
}
