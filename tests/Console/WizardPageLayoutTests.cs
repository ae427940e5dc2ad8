using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Dialogs;
using TorbeRo.Backup.Console.Wizard.Base;
using TorbeRo.Backup.Console.Wizard.Common;
using TorbeRo.Backup.Console.Wizard.CreateBackupPlan;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Stubs;
using TorbeRo.Wizard;
using Xunit;

namespace TorbeRo.Tests.Console
{
    /// <summary>
    /// The choices of the plan wizards' pages are clicked where a user sees them, and the plan is saved with them.
    /// </summary>
    [Collection("settings folder")]
    public class WizardPageLayoutTests : IDisposable
    {
        private class Mouse : Control
        {
            /// <summary>
            /// Clicks the middle of the named control: the click goes to the top-most visible control at that point of
            /// the page, as a user's click does.
            /// </summary>
            public static void Click(Control page, string name)
            {
                Control target = page.Controls.Find(name, true).Single();
                var p = new Point(target.Width / 2, target.Height / 2);
                for (Control c = target; c != page; c = c.Parent)
                    p.Offset(c.Left, c.Top);
                Assert.True(page.ClientRectangle.Contains(p), name + " lies outside the page");
                Control hit = page;
                for (Control child; (child = hit.GetChildAtPoint(p, GetChildAtPointSkip.Invisible)) != null; hit = child)
                    p.Offset(-child.Left, -child.Top);
                Assert.True(hit.Enabled, hit.Name + " is disabled");
                new Mouse().InvokeOnClick(hit, EventArgs.Empty);
            }
        }

        private readonly FileSystemConnection account;

        public WizardPageLayoutTests()
        {
            account = PlanWizardJobsTests.UseFolderAccount("wizlayout-");
        }

        public void Dispose()
        {
            foreach (Form form in Application.OpenForms.OfType<WizardForm>().ToList())
                form.Dispose();
        }

        private static T To<T>(WizardForm form) where T : WizardStep
        {
            return PlanWizardJobsTests.To<T>(form);
        }

        [UiFact]
        public void TheFilePlanWizardSavesAdvancedModeWithTheFullScheduleCompressionAndRetentionByAgeAsClicked()
        {
            string source = Directory.CreateDirectory(Path.Combine(EngineSettings.DefaultSettingsFolder, "source")).FullName;
            WizardForm form = new FilePlanWizardTests.Create(new Plan()).Form;
            using (var closeSchedule = new Timer { Interval = 200 })
            {
                form.Show();
                To<SelectStorage>(form).Connection = account;
                To<PlanNameStep>(form).PlanName = "Documents";
                BackupModeStep mode = To<BackupModeStep>(form);
                Mouse.Click(mode, "rdbSimpleMode");
                Mouse.Click(mode, "rdbAdvancedMode");
                Mouse.Click(mode, "chkUseDifferential");
                To<BackupSource>(form).AddPath(source);
                Mouse.Click(To<BackupOptionsStep>(form), "cbCompress");
                Purge purge = To<Purge>(form);
                Mouse.Click(purge, "rbCustom");
                Mouse.Click(purge, "chkAge");
                Mouse.Click(purge, "chkDeleteLast");
                // The full-backup schedule's check box opens the schedule dialog, which is closed with OK.
                closeSchedule.Tick += (s, e) => { foreach (Form f in Application.OpenForms.OfType<ScheduleRecuringOptions>().ToList()) f.AcceptButton.PerformClick(); };
                closeSchedule.Start();
                Mouse.Click(To<ScheduleFullBackup>(form), "checkUseFullBackupSchedule");
                closeSchedule.Stop();
                var summary = (TextBox)To<Summary>(form).Controls.Find("txtSummary", true).Single();
                Assert.True(summary.Multiline && summary.ScrollBars == ScrollBars.Vertical && summary.Height > 10 * summary.Font.Height);
                PlanWizardJobsTests.Finish(form);
            }
            var plan = (Plan)PlanManager.GetPlans().Single();
            Assert.False(plan.IsSimple);
            Assert.True(plan.UseDifferentialUpload);
            Assert.True(plan.ForceFullSchedule.Enabled);
            Assert.True(plan.UseCompression);
            Assert.False(plan.RetentionUseDefaultSettings);
            Assert.Equal(TimeSpan.FromDays(7), plan.RetentionTime);
            Assert.True(plan.RetentionDeleteLastVersion);
        }

        [UiFact]
        public void TheSystemImageWizardSavesBlockLevelCompressionAndTheDifferentialSizeConditionAsClicked()
        {
            WindowsServerBackupHost.AddVolume("D:", "Data", false, false);
            WizardForm form = new PlanWizardJobsTests.NewImage(new BackupSystemImagePlan()).Form;
            form.Show();
            To<SelectStorage>(form).Connection = account;
            To<PlanNameStep>(form).PlanName = "Image";
            BlockLevelOptions blockLevel = To<BlockLevelOptions>(form);
            Assert.False(string.IsNullOrEmpty(blockLevel.Title));
            Mouse.Click(blockLevel, "chkUseDifferential");
            ((Button)To<WindowsServerFeatureStep>(form).Controls.Find("btnInstall", true).Single()).PerformClick();
            var volumes = (CheckedListBox)To<BackupSubjectsStep>(form).Controls.Find("lstVolumes", true).Single();
            volumes.SetItemChecked(volumes.Items.IndexOf("D:"), true);
            Mouse.Click(To<BackupOptionsStep>(form), "cbCompress");
            ScheduleFullBackup full = To<ScheduleFullBackup>(form);
            Assert.NotEqual(full.Title, full.Description);
            Control check = full.Controls.Find("checkDiffSizeCondition", true).Single();
            Control percent = full.Controls.Find("upDownPercents", true).Single();
            Assert.True(percent.Top < check.Bottom && check.Top < percent.Bottom && percent.Left > check.Left, "the percent box stands beside its check box");
            Mouse.Click(full, "checkDiffSizeCondition");
            PlanWizardJobsTests.Finish(form);
            var plan = (BackupSystemImagePlan)PlanManager.GetPlans().Single();
            Assert.True(plan.UseDifferentialUpload);
            Assert.True(plan.UseCompression);
            Assert.True(plan.ForceFullApplyDiffSizeCondition);
        }
    }
}
