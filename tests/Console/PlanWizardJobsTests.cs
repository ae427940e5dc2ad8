using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Wizard.BackupDatabase;
using TorbeRo.Backup.Console.Wizard.Base;
using TorbeRo.Backup.Console.Wizard.Common;
using TorbeRo.Backup.Console.Wizard.CreateBackupPlan;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Plan.Exchange;
using TorbeRo.Backup.Engine.Plan.VM;
using TorbeRo.Base.Schedule;
using TorbeRo.Stubs;
using TorbeRo.Wizard;
using Xunit;

namespace TorbeRo.Tests.Console
{
    /// <summary>
    /// Each plan wizard, created directly (behind the licence gate), saves the plan chosen on its pages; its
    /// edit wizard opens with the plan and saves a change.
    /// </summary>
    [Collection("settings folder")]
    public class PlanWizardJobsTests : IDisposable
    {
        /// <summary>
        /// Each nested wizard subclass only passes the plan on and exposes the base's Wizard form
        /// as Form, so a test can show it and drive its pages.
        /// </summary>
        private class Sql : DatabasePlanDialog
        {
            public Sql(BackupDatabasePlan plan) : base(plan) { }
            public WizardForm Form { get { return Wizard; } }
        }

        private class NewSql : CreateDatabasePlanWizard
        {
            public NewSql(BackupDatabasePlan plan) : base(plan) { }
            public WizardForm Form { get { return Wizard; } }
        }

        private class NewPg : PostgreSqlPlanWizard
        {
            public NewPg(BackupPostgreSQLPlan plan) : base(plan) { }
            public WizardForm Form { get { return Wizard; } }
        }

        private class Pg : EditPostgreSqlPlanWizard
        {
            public Pg(BackupPostgreSQLPlan plan) : base(plan) { }
            public WizardForm Form { get { return Wizard; } }
        }

        private class NewExchange : BackupExchangePlanWizard
        {
            public NewExchange(BackupExchangePlan plan) : base(plan) { }
            public WizardForm Form { get { return Wizard; } }
        }

        private class Exchange : EditBackupExchangePlanWizard
        {
            public Exchange(BackupExchangePlan plan) : base(plan) { }
            public WizardForm Form { get { return Wizard; } }
        }

        internal class NewImage : BackupSystemImagePlanWizard
        {
            public NewImage(BackupSystemImagePlan plan) : base(plan) { }
            public WizardForm Form { get { return Wizard; } }
        }

        private class Image : EditBackupSystemImagePlanWizard
        {
            public Image(BackupSystemImagePlan plan) : base(plan) { }
            public WizardForm Form { get { return Wizard; } }
        }

        private class NewHyperV : HyperVBackupWizard
        {
            public NewHyperV(BackupVirtualMachinesHyperVPlan plan) : base(plan) { }
            public WizardForm Form { get { return Wizard; } }
        }

        private class HyperV : EditHyperVBackupWizard
        {
            public HyperV(BackupVirtualMachinesHyperVPlan plan) : base(plan) { }
            public WizardForm Form { get { return Wizard; } }
        }

        private class NewCopy : BackupPlanWizard
        {
            public NewCopy(GarneVioPlan plan) : base(plan) { }
            public WizardForm Form { get { return Wizard; } }
        }

        private class Copy : EditBackupWizard2
        {
            public Copy(GarneVioPlan plan) : base(plan) { }
            public WizardForm Form { get { return Wizard; } }
        }

        private class NewCloudCopy : GarneVioPlanWizard
        {
            public NewCloudCopy(Cloud2GarneVioPlan plan) : base(plan) { }
            public WizardForm Form { get { return Wizard; } }
        }

        private class NewVMware : VMwareBackupWizard
        {
            public NewVMware(BackupVirtualMachinesESXiPlan plan) : base(plan) { }
            public WizardForm Form { get { return Wizard; } }
        }

        private readonly FileSystemConnection account;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own settings folder
        /// and saved account.
        /// </summary>
        public PlanWizardJobsTests()
        {
            account = UseFolderAccount("wizjobs-");
        }

        /// <summary>A settings folder of its own, with a folder account saved in it.</summary>
        internal static FileSystemConnection UseFolderAccount(string prefix)
        {
            EngineSettings.DefaultSettingsFolder = Path.Combine(Path.GetTempPath(), prefix + Guid.NewGuid().ToString("N"));
            StandInSettings.UseSettingsFolder(EngineSettings.DefaultSettingsFolder);
            var account = new FileSystemConnection { DisplayName = "Local", Path = Path.Combine(EngineSettings.DefaultSettingsFolder, "storage") };
            // Created up front, because RunsAndStores looks for files under this folder.
            Directory.CreateDirectory(account.Path);
            EngineSettings.Instance.Accounts.Add(account);
            // Saved so the account is in the settings file as well as in memory.
            EngineSettings.Save();
            return account;
        }

        public void Dispose()
        {
            // xUnit calls this after each test. Wizard forms left open are disposed so later
            // searches of Application.OpenForms do not find them.
            foreach (Form form in Application.OpenForms.OfType<WizardForm>().ToList())
                form.Dispose();
        }

        internal static T To<T>(WizardForm form) where T : WizardStep
        {
            // Returns at once when the current page is already a T.
            while (!(form.CurrentStep is T))
            {
                WizardStep step = form.CurrentStep;
                form.MoveNext();
                // A page that refuses to advance, such as one left invalid, fails here instead of
                // looping forever.
                Assert.NotSame(step, form.CurrentStep);
            }
            return (T)form.CurrentStep;
        }

        /// <summary>The box a user finds right of a label, on the label's row.</summary>
        private static Control Beside(Control page, string label)
        {
            Control l = page.Controls.Find(label, true).Single();
            // The label's vertical middle: Top 40 and Height 13 give 40 + 6 = 46. A control is on
            // the row when its Top ≤ 46 ≤ Bottom.
            int middle = l.Top + l.Height / 2;
            // Only direct children of the page are candidates. Of those right of the label the
            // nearest wins, and First throws when there is none.
            return page.Controls.Cast<Control>().Where(c => c.Left > l.Left && c.Top <= middle && c.Bottom >= middle).OrderBy(c => c.Left).First();
        }

        /// <summary>The saved plan runs through the runner's engine for it and stores its data in the account.</summary>
        private void RunsAndStores(BasePlan plan)
        {
            // The run must succeed and leave at least one file somewhere under the account's
            // folder.
            Assert.Equal(TorbeRo.Backup.Engine.Status.ExecutionStatus.Success, SavedPlanRun.Backup(plan));
            Assert.NotEmpty(Directory.GetFiles(account.Path, "*", SearchOption.AllDirectories));
        }

        internal static void Finish(WizardForm form)
        {
            To<Finish>(form);
            // Moving on from the Finish page must save the plan and close the wizard with OK.
            form.MoveNext();
            Assert.Equal(DialogResult.OK, form.DialogResult);
        }

        [UiFact]
        public void SqlServerPlanG11()
        {
            // One instance with two databases. The new plan takes Sales, and the edit adds Stock.
            SqlServerHost.CreateInstance("SRV\\SQL1", new Version(13, 0), "SQL Server 2016", true, true);
            SqlServerHost.CreateDatabase("SRV\\SQL1", "Sales", false, "FULL");
            SqlServerHost.CreateDatabase("SRV\\SQL1", "Stock", false, "FULL");
            var wizard = new NewSql(new BackupDatabasePlan());
            WizardForm form = wizard.Form;
            form.Show();
            To<SelectStorage>(form).Connection = account;
            To<PlanNameStep>(form).PlanName = "Sales db";
            Assert.Equal("SRV\\SQL1", To<DatabaseInstanceStep>(form).InstanceName.Server);
            SelectDatabase databases = To<SelectDatabase>(form);
            // Pumps messages until the page reports its list filled, so the checks below do not
            // see an empty list.
            PlanWizardPagesTests.Pump(() => databases.IsFilled);
            // With nothing checked the page is invalid, and MoveNext must stay on it.
            Assert.False(databases.IsValid);
            form.MoveNext();
            Assert.Same(databases, form.CurrentStep);
            ((ListView)databases.Controls.Find("lvDatabases", true).Single()).Items.Cast<ListViewItem>().Single(i => i.Text == "Sales").Checked = true;
            To<ScheduleOptions>(form).IsSimpleRecurring = true;
            // The 23:00 start is asserted below as the hour of ScheduleDiff.
            To<ScheduleSimple>(form).DefaultStartTime = DateTime.Today.AddHours(23);
            Finish(form);

            // The settings folder is new to this test, so the single plan is the one just saved.
            var plan = (BackupDatabasePlan)PlanManager.GetPlans().Single();
            Assert.Equal("Sales db", plan.Name);
            Assert.Equal(account.ID, plan.ConnectionID);
            Assert.Equal("SRV\\SQL1", plan.InstanceName);
            Assert.Equal(new[] { "Sales" }, plan.Databases);
            Assert.True(plan.IsSimpleSchedule);
            // The simple recurring choice is saved as a weekly schedule.
            Assert.Equal(RecurType.Weekly, plan.Schedule.RecurType);
            Assert.Equal(23, plan.ScheduleDiff.Hour);
            RunsAndStores(plan);

            var edit = new Sql(plan);
            form = edit.Form;
            form.Show();
            Assert.Equal("Sales db", To<PlanNameStep>(form).PlanName);
            databases = To<SelectDatabase>(form);
            PlanWizardPagesTests.Pump(() => databases.IsFilled);
            ((ListView)databases.Controls.Find("lvDatabases", true).Single()).Items.Cast<ListViewItem>().Single(i => i.Text == "Stock").Checked = true;
            Assert.True(To<ScheduleOptions>(form).IsSimpleRecurring);
            Finish(form);
            // The edit keeps Sales and adds Stock.
            Assert.Equal(new[] { "Sales", "Stock" }, ((BackupDatabasePlan)PlanManager.GetPlans().Single()).Databases);
        }

        [UiFact]
        public void PostgreSqlPlanG15()
        {
            var wizard = new NewPg(new BackupPostgreSQLPlan());
            WizardForm form = wizard.Form;
            form.Show();
            To<SelectStorage>(form).Connection = account;
            To<PlanNameStep>(form).PlanName = "Postgres";
            To<Schedule>(form).ScheduleObject = new ScheduleSettings { Enabled = true, RecurType = RecurType.Daily, Hour = 2 };
            Finish(form);
            var plan = (BackupPostgreSQLPlan)PlanManager.GetPlans().Single();
            Assert.Equal("Postgres", plan.Name);
            Assert.Equal(account.ID, plan.ConnectionID);
            Assert.Equal(2, plan.Schedule.Hour);
            // The data folder sits next to the storage folder, inside this test's settings folder,
            // with a PG_VERSION file in it.
            string data = Path.Combine(account.Path, "..", "pgdata");
            Directory.CreateDirectory(data);
            File.WriteAllText(Path.Combine(data, "PG_VERSION"), "15");
            Environment.SetEnvironmentVariable("PGDATA", data);
            // PGDATA is cleared in finally, so a failed run does not leave it set for later tests.
            try { RunsAndStores(plan); } finally { Environment.SetEnvironmentVariable("PGDATA", null); }

            form = new Pg(plan).Form;
            form.Show();
            Assert.Equal("Postgres", To<PlanNameStep>(form).PlanName);
            To<Schedule>(form).ScheduleObject = new ScheduleSettings { Enabled = true, RecurType = RecurType.Daily, Hour = 4 };
            Finish(form);
            Assert.Equal(4, PlanManager.GetPlans().Single().Schedule.Hour);
        }

        [UiFact]
        public void ExchangePlanG12()
        {
            ExchangeServerHost.SetVersion("15.1");
            // No files are made for Mailbox01. Only Public01 has files on disk, and only it is in
            // the plan that runs.
            ExchangeServerHost.AddDatabase("Mailbox01", false, null, false, "D:\\db\\Mailbox01.edb", "D:\\logs\\Mailbox01");
            string logs = Directory.CreateDirectory(Path.Combine(EngineSettings.DefaultSettingsFolder, "exch", "logs")).FullName;
            File.WriteAllText(Path.Combine(logs, "E00.log"), "log");
            // logs/.. is the exch folder, so the database file sits next to its log folder.
            File.WriteAllText(Path.Combine(logs, "..", "Public01.edb"), "data");
            ExchangeServerHost.AddDatabase("Public01", true, null, false, Path.Combine(logs, "..", "Public01.edb"), logs);
            var wizard = new NewExchange(new BackupExchangePlan());
            WizardForm form = wizard.Form;
            form.Show();
            To<SelectStorage>(form).Connection = account;
            To<PlanNameStep>(form).PlanName = "Mail";
            var databases = To<TorbeRo.Backup.Console.Wizard.BackupExchange.SelectExchangeDatabases>(form);
            // Nothing is checked yet, so the page is invalid.
            Assert.False(databases.IsValid);
            var list = (CheckedListBox)databases.Controls.Find("lstDatabases", true).Single();
            list.SetItemChecked(list.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == "Public01"), true);
            Finish(form);
            var plan = (BackupExchangePlan)PlanManager.GetPlans().Single();
            Assert.Equal("Mail", plan.Name);
            Assert.Equal("15.1", plan.ExchangeVersion);
            var db = plan.Databases.Single();
            Assert.Equal("Public01", db.Name);
            Assert.Equal(TorbeRo.Backup.Engine.Plan.Exchange.DatabaseTypes.PublicFolder, db.Type);
            Assert.Equal(logs, db.LogFolderPath);
            RunsAndStores(plan);

            form = new Exchange(plan).Form;
            form.Show();
            databases = To<TorbeRo.Backup.Console.Wizard.BackupExchange.SelectExchangeDatabases>(form);
            list = (CheckedListBox)databases.Controls.Find("lstDatabases", true).Single();
            // The edit wizard opens with the saved database checked. Adding Mailbox01 gives two.
            Assert.Equal(new[] { "Public01" }, list.CheckedItems.Cast<object>().Select(i => i.ToString()));
            list.SetItemChecked(list.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == "Mailbox01"), true);
            Finish(form);
            Assert.Equal(2, ((BackupExchangePlan)PlanManager.GetPlans().Single()).Databases.Count);
        }

        [UiFact]
        public void SystemImagePlanG13()
        {
            WindowsServerBackupHost.AddVolume("C:", "System", true, true);
            WindowsServerBackupHost.AddVolume("D:", "Data", false, false);
            var wizard = new NewImage(new BackupSystemImagePlan());
            WizardForm form = wizard.Form;
            form.Show();
            To<SelectStorage>(form).Connection = account;
            To<PlanNameStep>(form).PlanName = "Image";
            var feature = To<WindowsServerFeatureStep>(form);
            // The feature page stays invalid until Install is clicked.
            Assert.False(feature.IsValid);
            ((Button)feature.Controls.Find("btnInstall", true).Single()).PerformClick();
            var subjects = To<BackupSubjectsStep>(form);
            Assert.False(subjects.IsValid);
            var list = (CheckedListBox)subjects.Controls.Find("lstVolumes", true).Single();
            list.SetItemChecked(list.Items.IndexOf("D:"), true);
            // The target page is passed through with the values it opens with.
            To<BackupTargetStep>(form);
            Finish(form);
            var plan = (BackupSystemImagePlan)PlanManager.GetPlans().Single();
            Assert.Equal("Image", plan.Name);
            Assert.Equal(new[] { "D:" }, plan.BackupSubjects);
            RunsAndStores(plan);

            form = new Image(plan).Form;
            form.Show();
            subjects = To<BackupSubjectsStep>(form);
            Assert.Equal(new[] { "D:" }, subjects.GetSelectedSubjects());
            list = (CheckedListBox)subjects.Controls.Find("lstVolumes", true).Single();
            list.SetItemChecked(list.Items.IndexOf("C:"), true);
            Finish(form);
            Assert.Equal(new[] { "C:", "D:" }, ((BackupSystemImagePlan)PlanManager.GetPlans().Single()).BackupSubjects);
        }

        [UiFact]
        public void HyperVPlanG14()
        {
            VmHost.CreateServer(Environment.MachineName, VmHost.HyperV, "10.0", null, null);
            VmHost.AddHost(Environment.MachineName, Environment.MachineName, 1);
            VmHost.AddMachine(Environment.MachineName, Environment.MachineName, "web", TorbeRo.Backup.VM.VMPowerStates.poweredOn);
            VmHost.AddMachine(Environment.MachineName, Environment.MachineName, "db", TorbeRo.Backup.VM.VMPowerStates.poweredOff);
            var wizard = new NewHyperV(new BackupVirtualMachinesHyperVPlan());
            WizardForm form = wizard.Form;
            form.Show();
            To<SelectStorage>(form).Connection = account;
            To<PlanNameStep>(form).PlanName = "Machines";
            var machines = To<TorbeRo.Backup.Console.Wizard.HyperVBackup.SelectHyperVMachine>(form);
            PlanWizardPagesTests.Pump(() => machines.IsFilled);
            Assert.False(machines.IsValid);
            var list = (ListView)machines.Controls.Find("lvDatabases", true).Single();
            // No radio button may overlap the machine list.
            Assert.DoesNotContain(machines.Controls.OfType<RadioButton>(), r => r.Bounds.IntersectsWith(list.Bounds));
            list.Items.Cast<ListViewItem>().Single(i => i.Text == "db").Checked = true;
            Finish(form);
            var plan = (BackupVirtualMachinesHyperVPlan)PlanManager.GetPlans().Single();
            Assert.Equal("Machines", plan.Name);
            Assert.Equal(TorbeRo.Backup.Engine.Plan.VM.VMBackupTypes.Selected, plan.VMBackupType);
            Assert.Equal(new[] { "db" }, plan.VirtualMachines);
            RunsAndStores(plan);

            form = new HyperV(plan).Form;
            form.Show();
            machines = To<TorbeRo.Backup.Console.Wizard.HyperVBackup.SelectHyperVMachine>(form);
            PlanWizardPagesTests.Pump(() => machines.IsFilled);
            // Choosing all machines on the page is saved as AllVms.
            machines.VMSelectionType = TorbeRo.Backup.Engine.Plan.VM.VMBackupTypes.BackupAllMachines;
            Finish(form);
            Assert.Equal(TorbeRo.Backup.Engine.Plan.VM.VMBackupTypes.AllVms, ((BackupVirtualMachinesHyperVPlan)PlanManager.GetPlans().Single()).VMBackupType);
        }

        [UiFact]
        public void CloudToLocalPlanG10()
        {
            var cloud = new FileSystemConnection { DisplayName = "Cloud", Bucket = Path.Combine(EngineSettings.DefaultSettingsFolder, "cloud") };
            EngineSettings.Instance.Accounts.Add(cloud);
            // GetTempFileName creates an empty file. Packed and stored under a key for docs/a.txt,
            // it gives the source tree a node to check.
            string file = Path.GetTempFileName();
            new TorbeRo.Backup.Engine.Cloud.StorageAccess(cloud).Put(TorbeRo.Backup.Engine.Cloud.StoredObjectFormat.MakeKey("docs/a.txt", DateTime.UtcNow, false, false), TorbeRo.Backup.Engine.Cloud.StoredObjectFormat.Pack(file, false, null));
            var wizard = new NewCopy(new GarneVioPlan());
            WizardForm form = wizard.Form;
            form.Show();
            To<SelectStorage>(form).Connection = cloud;
            var source = To<TorbeRo.Backup.Console.Wizard.GarneVio.GarneVioSource>(form);
            Assert.False(source.IsValid);
            ((TreeView)source.Controls.Find("tree", true).Single()).Nodes[0].Checked = true;
            // The page right after the source is the destination storage. The cast fails if any
            // other page comes next.
            form.MoveNext();
            ((SelectStorage)form.CurrentStep).Connection = account;
            To<PlanNameStep>(form).PlanName = "Copy";
            Finish(form);
            var plan = (GarneVioPlan)PlanManager.GetPlans().Single();
            Assert.Equal("Copy", plan.Name);
            Assert.Equal(cloud.ID, plan.SourceConnectionID);
            Assert.Equal(account.ID, plan.ConnectionID);
            Assert.Single(plan.Items);
            RunsAndStores(plan);

            form = new Copy(plan).Form;
            form.Show();
            To<PlanNameStep>(form).PlanName = "Copy of docs";
            Finish(form);
            Assert.Equal("Copy of docs", PlanManager.GetPlans().Single().Name);
        }

        [UiFact]
        public void VMwarePlanG14StopsAtAHostOverTheLicensedMachineCount()
        {
            // The host reports 2 sockets, the count asserted at the end.
            VmHost.CreateServer("esx1", VmHost.ESXi, "6.7", "root", "pw");
            VmHost.AddHost("esx1", "esx1", 2);
            VmHost.AddMachine("esx1", "esx1", "web", TorbeRo.Backup.VM.VMPowerStates.poweredOn);
            var wizard = new NewVMware(new BackupVirtualMachinesESXiPlan());
            WizardForm form = wizard.Form;
            using (var closeMessage = new Timer { Interval = 300 })
            {
                form.Show();
                To<SelectStorage>(form).Connection = account;
                To<PlanNameStep>(form).PlanName = "ESXi";
                var host = To<TorbeRo.Backup.Console.Wizard.VMWareBackup.SelectHost>(form);
                // Text typed in the box beside each label must reach the page's properties.
                Beside(host, "lblServer").Text = "esx1";
                Beside(host, "lblLogin").Text = "root";
                Beside(host, "lblPassword").Text = "pw";
                Assert.Equal(new[] { "esx1", "root", "pw" }, new[] { host.Server, host.Login, host.Password });
                // Without a licence no machine is allowed: the message is closed and the page stays.
                closeMessage.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != form && !(f is TorbeRo.Backup.Console.Dialogs.ProgressForm)).ToList()) f.Close(); };
                closeMessage.Start();
                form.MoveNext();
                Assert.Same(host, form.CurrentStep);
                // A refused host saves no plan.
                Assert.Empty(PlanManager.GetPlans());
                Assert.Equal(2, TorbeRo.Backup.Engine.PlanHistory.SqliteDatabaseAccessor.BaseDatabaseUtil.GetSocketCount("esx1"));
            }
        }

        [UiFact]
        public void CloudToCloudPlanG10()
        {
            var cloud = new FileSystemConnection { DisplayName = "Cloud", Bucket = Path.Combine(EngineSettings.DefaultSettingsFolder, "cloud") };
            EngineSettings.Instance.Accounts.Add(cloud);
            string file = Path.GetTempFileName();
            new TorbeRo.Backup.Engine.Cloud.StorageAccess(cloud).Put(TorbeRo.Backup.Engine.Cloud.StoredObjectFormat.MakeKey("docs/a.txt", DateTime.UtcNow, false, false), TorbeRo.Backup.Engine.Cloud.StoredObjectFormat.Pack(file, false, null));
            WizardForm form = new NewCloudCopy(new Cloud2GarneVioPlan()).Form;
            form.Show();
            To<SelectStorage>(form).Connection = cloud;
            ((TreeView)To<TorbeRo.Backup.Console.Wizard.GarneVio.GarneVioSource>(form).Controls.Find("tree", true).Single()).Nodes[0].Checked = true;
            // As in the cloud-to-local test, the page after the source must be the destination
            // storage.
            form.MoveNext();
            ((SelectStorage)form.CurrentStep).Connection = account;
            To<PlanNameStep>(form).PlanName = "Cloud copy";
            Finish(form);
            var plan = (Cloud2GarneVioPlan)PlanManager.GetPlans().Single();
            Assert.Equal(cloud.ID, plan.SourceConnectionID);
            Assert.Equal(account.ID, plan.ConnectionID);
            RunsAndStores(plan);
        }
    }
}
