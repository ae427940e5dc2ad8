using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Wizard.Base;
using TorbeRo.Backup.Console.Wizard.Common;
using TorbeRo.Backup.Console.Wizard.CreateBackupPlan;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Base.Schedule;
using TorbeRo.Wizard;
using Xunit;

namespace TorbeRo.Tests.Console
{
    [Collection("settings folder")]
    public class FilePlanWizardTests
    {
        /// <summary>
        /// These subclasses expose the wizard's form, so the tests can move through the pages
        /// themselves.
        /// </summary>
        internal class Create : CreateBackupPlanWizard
        {
            public Create(Plan plan) : base(plan) { }
            public WizardForm Form { get { return Wizard; } }
        }

        private class Edit : EditBackupPlanWizard
        {
            public Edit(Plan plan) : base(plan) { }
            public WizardForm Form { get { return Wizard; } }
        }

        private readonly FileSystemConnection account;
        private readonly string source;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own settings folder,
        /// source folder and local account.
        /// </summary>
        public FilePlanWizardTests()
        {
            EngineSettings.DefaultSettingsFolder = Path.Combine(Path.GetTempPath(), "filewiz-" + Guid.NewGuid().ToString("N"));
            source = Directory.CreateDirectory(Path.Combine(EngineSettings.DefaultSettingsFolder, "source")).FullName;
            account = new FileSystemConnection { DisplayName = "Local", Path = Path.Combine(EngineSettings.DefaultSettingsFolder, "storage") };
            EngineSettings.Instance.Accounts.Add(account);
            EngineSettings.Save();
        }

        /// <summary>Moves on to the next page of type T and returns it.</summary>
        private static T To<T>(WizardForm form) where T : WizardStep
        {
            // If T is already the current page, this returns without moving.
            while (!(form.CurrentStep is T))
            {
                WizardStep step = form.CurrentStep;
                form.MoveNext();
                // A page that refuses to move on fails the test here instead of looping forever.
                Assert.NotSame(step, form.CurrentStep);
            }
            return (T)form.CurrentStep;
        }

        private static T Find<T>(Control page, string name) where T : Control
        {
            return (T)page.Controls.Find(name, true).Single();
        }

        [UiFact]
        public void TheCreateWizardSavesThePlanChosenOnItsPages()
        {
            File.WriteAllText(Path.Combine(source, "a.txt"), "one");
            var wizard = new Create(new Plan());
            WizardForm form = wizard.Form;
            form.Show();
            To<SelectStorage>(form).Connection = account;
            To<PlanNameStep>(form).PlanName = "Documents";
            BackupModeStep mode = To<BackupModeStep>(form);
            Find<RadioButton>(mode, "rdbAdvancedMode").Checked = true;
            // The differential check box has to be shown in advanced mode before it can be set.
            Assert.True(Find<CheckBox>(mode, "chkUseDifferential").Visible);
            Find<CheckBox>(mode, "chkUseDifferential").Checked = true;
            To<BackupSource>(form).AddPath(source);
            To<FilesForBackup>(form).SkipFolders = new System.Collections.Generic.List<string> { "temp" };
            BackupOptionsStep options = To<BackupOptionsStep>(form);
            options.SetCompression(true);
            options.SetEncryptionEnabled(true);
            options.SetEncryptionPassword("secret");
            Purge purge = To<Purge>(form);
            purge.UseDefaults = false;
            purge.NumberOfVersions = 3;
            To<Schedule>(form).ScheduleObject = new ScheduleSettings { Enabled = true, RecurType = RecurType.Daily, Hour = 22 };
            To<PrePostActions>(form).Actions = new BackupActions { Pre = new BackupActionPre { Enabled = true, FullCommandLine = "echo pre" } };
            Notification notification = To<Notification>(form);
            notification.NotificationObject = new TorbeRo.Backup.Engine.Utils.NotificationSettings { SendNotification = true };
            Find<TextBox>(notification, "txtEmail").Text = "me@localhost";
            To<Finish>(form).Checked = true;
            // Moving on from the checked Finish page closes the form with OK.
            form.MoveNext();
            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.False(form.Visible);
            Assert.True(wizard.IsFinishChecked());

            // Single asserts that the wizard saved exactly one plan.
            Plan plan = (Plan)PlanManager.GetPlans().Single();
            Assert.Equal("Documents", plan.Name);
            Assert.Equal(account.ID, plan.ConnectionID);
            Assert.False(plan.IsSimple);
            Assert.True(plan.UseDifferentialUpload);
            Assert.Equal(source, plan.Items[0].Path);
            Assert.Equal("temp", plan.ExcludeFodlerList.Single());
            Assert.True(plan.UseCompression);
            Assert.True(plan.UseEncryption);
            Assert.Equal("secret", plan.EncryptionPassword);
            Assert.False(plan.RetentionUseDefaultSettings);
            Assert.Equal(3, plan.RetentionNumberOfVersions);
            Assert.Equal(RecurType.Daily, plan.Schedule.RecurType);
            Assert.Equal(22, plan.Schedule.Hour);
            Assert.Equal("echo pre", plan.Actions.Pre.FullCommandLine);
            Assert.True(plan.Notification.SendNotification);
            Assert.Equal("me@localhost", plan.Notification.Email);

            // Running the saved plan must succeed and leave exactly one stored file, from the
            // single source file a.txt.
            Assert.Equal(TorbeRo.Backup.Engine.Status.ExecutionStatus.Success, SavedPlanRun.Backup(plan));
            Assert.Single(Directory.GetFiles(account.Path, "*", SearchOption.AllDirectories));
        }

        [UiFact]
        public void TheEditWizardOpensWithThePlanAndSavesAChange()
        {
            var saved = new Plan { Name = "Documents", ConnectionID = account.ID, IsSimple = false };
            saved.Items.Add(new PlanItem { Path = source });
            // The initializer adds Monday to the schedule's existing WeekDays list.
            saved.Schedule = new ScheduleSettings { Enabled = true, RecurType = RecurType.Weekly, Hour = 1, WeekDays = { DayOfWeek.Monday } };
            PlanManager.SavePlan(saved);
            // The plan is reloaded from storage, so the wizard edits what was saved rather than
            // the object built above.
            Plan plan = (Plan)PlanManager.GetPlans().Single();

            var wizard = new Edit(plan);
            WizardForm form = wizard.Form;
            form.Show();
            Assert.Equal(account.ID, To<SelectStorage>(form).Connection.ID);
            PlanNameStep name = To<PlanNameStep>(form);
            Assert.Equal("Documents", name.PlanName);
            name.PlanName = "Documents and photos";
            Assert.Equal(source, To<BackupSource>(form).SelectedItems[0].Path);
            Assert.Equal(RecurType.Weekly, To<Schedule>(form).ScheduleObject.RecurType);
            // Passing the untouched pages must keep their values, which the check on the Monday
            // weekday below relies on.
            To<Finish>(form);
            form.MoveNext();
            Assert.False(form.Visible);

            Plan edited = (Plan)PlanManager.GetPlans().Single();
            Assert.Equal("Documents and photos", edited.Name);
            Assert.Equal(saved.ID, edited.ID);
            Assert.Equal(DayOfWeek.Monday, edited.Schedule.WeekDays.Single());
        }

        [UiFact]
        public void TheConsoleStartedWithPathsRunsThePlanWizardForThem()
        {
            Exception failure = null;
            int ticks = 0;
            using (var start = new CreateBackupPlan { InputParameters = new[] { source } })
            using (var drive = new Timer { Interval = 100 })
            {
                drive.Tick += (s, e) =>
                {
                    WizardForm form = Application.OpenForms.OfType<WizardForm>().FirstOrDefault(f => f.Owner == start);
                    // Waits up to 100 ticks, about ten seconds, for a wizard owned by the start
                    // form to show a page. After that a missing form fails below.
                    if ((form == null || form.CurrentStep == null) && ++ticks < 100)
                        return;
                    drive.Stop();
                    try
                    {
                        // The welcome page is passed by itself and the local account is chosen.
                        Assert.IsType<SelectStorage>(form.CurrentStep);
                        Assert.Equal(account.ID, ((SelectStorage)form.CurrentStep).Connection.ID);
                        To<PlanNameStep>(form).PlanName = "Given files";
                        Assert.Equal(source, To<BackupSource>(form).SelectedItems[0].Path);
                        To<Finish>(form);
                        form.MoveNext();
                    }
                    catch (Exception x)
                    {
                        failure = x;
                        start.Close();
                    }
                };
                drive.Start();
                // ShowDialog blocks, and the timer ticks on its message loop.
                start.ShowDialog();
            }
            Assert.Null(failure);
            Plan plan = (Plan)PlanManager.GetPlans().Single();
            Assert.Equal("Given files", plan.Name);
            Assert.Equal(source, plan.Items.Cast<PlanItem>().Single().Path);
        }

        [UiFact]
        public void AMistakeOnAPageKeepsTheWizardThere()
        {
            var wizard = new Create(new Plan());
            WizardForm form = wizard.Form;
            form.Show();
            To<SelectStorage>(form).Connection = account;
            PlanNameStep name = To<PlanNameStep>(form);
            // A name of only spaces must keep the wizard on the name page.
            name.PlanName = "  ";
            form.MoveNext();
            Assert.Same(name, form.CurrentStep);
            name.PlanName = "Documents";
            Find<RadioButton>(To<BackupModeStep>(form), "rdbAdvancedMode").Checked = true;
            To<BackupSource>(form).AddPath(source);
            BackupOptionsStep options = To<BackupOptionsStep>(form);
            options.SetEncryptionEnabled(true);
            options.SetEncryptionPassword("secret");
            // A verify password that differs from the password must keep the wizard on the options
            // page.
            Find<TextBox>(options, "txtVerifyPassword").Text = "other";
            form.MoveNext();
            Assert.Same(options, form.CurrentStep);
            Find<TextBox>(options, "txtVerifyPassword").Text = "secret";
            PrePostActions actions = To<PrePostActions>(form);
            // Enabling the pre action with no command entered must keep the wizard on the actions
            // page.
            Find<CheckBox>(actions, "chkPre").Checked = true;
            form.MoveNext();
            Assert.Same(actions, form.CurrentStep);
            form.Dispose();
        }
    }
}
