using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Controls;
using TorbeRo.Backup.Console.Controls.Schedule.Recurrence;
using TorbeRo.Backup.Console.Dialogs;
using TorbeRo.Backup.Console.Wizard.CreateBackupPlan;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Base.Schedule;
using TorbeRo.Shared.Controls;
using Xunit;

namespace TorbeRo.Tests.Console
{
    /// <summary>
    /// Tests in this collection run one at a time, since each points the shared static
    /// EngineSettings.DefaultSettingsFolder at a folder of its own.
    /// </summary>
    [Collection("settings folder")]
    public class OptionsTests
    {
        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches every nested control. Single throws when the name is missing or found
            // twice, so a renamed control fails the test here.
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Runs the action on the first open form of that type, from a timer, while a modal dialog is up.
        /// </summary>
        private static Timer WhenOpen<T>(Action<T> action) where T : Form
        {
            // A Windows Forms timer ticks on the UI thread, so it still fires inside the message
            // loop of a modal dialog the test is blocked on.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault();
                if (form != null && form.Visible)
                {
                    // Stopped before the action runs, so an action that opens another modal cannot
                    // get a second tick for the same form. Disposing the returned timer also stops
                    // it if the form never shows.
                    timer.Stop();
                    action(form);
                }
            };
            timer.Start();
            return timer;
        }

        private static Timer CloseMessages(Form keep)
        {
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != keep).ToList()) f.Close(); };
            timer.Start();
            return timer;
        }

        [UiFact]
        public void BandwidthLimitsAndAScheduleSetInOptionsAreSavedAndHoldATransferBack()
        {
            // A fresh folder per test, so settings saved by another test are not read back here.
            EngineSettings.DefaultSettingsFolder = Path.Combine(Path.GetTempPath(), "options-" + Guid.NewGuid().ToString("N"));
            using (var options = new Options())
            {
                options.Show();
                options.View(Options.OptionsPage.Bandwidth);
                var cloud = Find<BandwidthFlatControl>(options, "m_MaxBandwidthFlatControl");
                cloud.Unlimited = false;
                cloud.MaxSpeed = 100;
                Find<CheckBox>(options, "m_UseBandwidthScheduleCheckBox").Checked = true;
                // The timer must be running before the click, because the add button opens the
                // schedule dialog modally and the click returns only once it closes.
                using (WhenOpen<BandwidthScheduleForm>(form =>
                {
                    // All seven days, so the schedule covers whatever day the test runs on; the
                    // count of 7 is asserted below.
                    Find<Weekly>(form, "ucWeekly").Day = Enum.GetValues(typeof(DayOfWeek)).Cast<DayOfWeek>().ToList();
                    // The window runs from two hours before now to two hours after, so the
                    // schedule is in force when the transfer below runs.
                    Find<DateTimePicker>(form, "timeDailyFrom").Value = DateTime.Today.Add(DateTime.Now.TimeOfDay).AddHours(-2);
                    Find<DateTimePicker>(form, "timeDailyTill").Value = DateTime.Today.Add(DateTime.Now.TimeOfDay).AddHours(2);
                    var local = Find<BandwidthFlatControl>(form, "bandwidthLocal");
                    local.Unlimited = false;
                    local.MaxSpeed = 20;
                    Find<Button>(form, "btnOK").PerformClick();
                }))
                {
                    Find<Button>(options, "m_AddButton").PerformClick();
                }
                options.View(Options.OptionsPage.proxy);
                // The proxy user name is the third text box on the proxy tab.
                Find<TabControl>(options, "tabs").SelectedTab.Controls.OfType<TextBox>().ElementAt(2).Text = "proxy-user";
                Find<Button>(options, "btnOK").PerformClick();
            }

            // Reloaded from disk, so the asserts see what OK saved rather than the live instance.
            EngineSettings.Load();
            Assert.True(EngineSettings.Instance.Bandwidth.BandwidthLimitEnabled);
            Assert.Equal(100, EngineSettings.Instance.Bandwidth.BandwidthLimit);
            Assert.Equal("proxy-user", EngineSettings.Instance.Proxer.UserName);
            Assert.True(EngineSettings.Instance.UseBandwidthSchedule);
            BandwidthSchedule schedule = EngineSettings.Instance.BandwidthSchedule.Single();
            Assert.Equal(7, schedule.WeekDays.Count);
            Assert.Equal(20, schedule.Bandwidth.BandwidthLocalLimit);

            // A folder account's transfer of 20 KB takes a second at the schedule's local limit of 20 KB/s.
            var account = new FileSystemConnection { Bucket = Path.Combine(EngineSettings.DefaultSettingsFolder, "store") };
            string file = Path.Combine(EngineSettings.DefaultSettingsFolder, "data.bin");
            File.WriteAllBytes(file, new byte[20 * 1024]);
            var watch = Stopwatch.StartNew();
            new StorageAccess(account).Put("data.bin", file);
            // 20 × 1024 = 20480 bytes at 20 KB/s takes about 1 s. At the cloud limit of 100 it
            // would take about 0.2 s and fall below 0.9. The 5 s top leaves slack for a slow
            // machine.
            Assert.InRange(watch.Elapsed.TotalSeconds, 0.9, 5);
        }

        [UiFact]
        public void DefaultRetentionSetOnTheGeneralTabFromThePurgePageIsSavedAndReadBack()
        {
            EngineSettings.DefaultSettingsFolder = Path.Combine(Path.GetTempPath(), "options-" + Guid.NewGuid().ToString("N"));
            // LinkLabel has no PerformClick. Invoking the non-public OnLinkClicked raises
            // LinkClicked as a user's click does.
            MethodInfo click = typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance);
            // Set inside the timer callbacks and checked only after the host form is gone.
            string tab = null;
            int versions = 0;
            TimeSpan age = TimeSpan.Zero;
            using (var host = new Form())
            {
                var purge = new Purge { Dock = DockStyle.Fill };
                host.Controls.Add(purge);
                host.Show();
                var link = Find<LinkLabel>(purge, "lnkUseDefaults");
                using (WhenOpen<Options>(options =>
                {
                    tab = Find<TabControl>(options, "tabs").SelectedTab.Name;
                    Find<CheckBox>(options, "chkVersions").Checked = true;
                    Find<NumericUpDown>(options, "udVersions").Value = 2;
                    Find<CheckBox>(options, "chkAge").Checked = true;
                    Find<NumericUpDown>(options, "udAge").Value = 3;
                    // With 3 entered, index 1 of the age unit list must give the 21 days asserted
                    // below, that is 3 × 7.
                    Find<ComboBox>(options, "cmbAge").SelectedIndex = 1;
                    Find<CheckBox>(options, "chkDeleteLast").Checked = true;
                    Find<Button>(options, "btnOK").PerformClick();
                }))
                {
                    click.Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
                }
                // Reloaded so the second Options dialog shows the saved values.
                EngineSettings.Load();
                using (WhenOpen<Options>(options =>
                {
                    var retention = Find<PurgeOptions>(options, "defaultRetention");
                    versions = retention.NumberOfVersions;
                    age = retention.RetentionTime;
                    // Closed without OK, so this pass only reads and saves nothing.
                    options.Close();
                }))
                {
                    click.Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
                }
            }
            Assert.Equal("GeneralOptions", tab);
            Assert.Equal(2, EngineSettings.Instance.DefaultRetentionNumberOfVersions);
            Assert.Equal(TimeSpan.FromDays(21), EngineSettings.Instance.DefaultRetentionTime);
            Assert.True(EngineSettings.Instance.DefaultRetentionDeleteLastVersion);
            Assert.Equal(2, versions);
            Assert.Equal(TimeSpan.FromDays(21), age);
        }

        [UiFact]
        public void AScheduleWithNoWeekdayOrNoLimitIsRefusedWithItsDialogKeptOpenAndACancelAddsNone()
        {
            EngineSettings.DefaultSettingsFolder = Path.Combine(Path.GetTempPath(), "options-" + Guid.NewGuid().ToString("N"));
            using (var options = new Options())
            {
                options.Show();
                options.View(Options.OptionsPage.Bandwidth);
                Find<CheckBox>(options, "m_UseBandwidthScheduleCheckBox").Checked = true;
                BandwidthScheduleForm form = null;
                int kept = 0;
                using (AccountDialogTests.Steps(
                    () =>
                    {
                        // Returns false while the schedule dialog is not yet open. The first try
                        // has no weekday at all.
                        if ((form = AccountDialogTests.Open<BandwidthScheduleForm>()) == null) return false;
                        Find<Weekly>(form, "ucWeekly").Day = new List<DayOfWeek>();
                        return AccountDialogTests.Click(form, "btnOK");
                    },
                    AccountDialogTests.CloseMessage,
                    () =>
                    {
                        // Still visible after the refusal message was closed means OK kept the
                        // dialog open. The next try has a day but no limit on either side.
                        if (!form.Visible) return false;
                        kept++;
                        Find<CheckBox>(form, "cbMonday").Checked = true;
                        Find<BandwidthFlatControl>(form, "bandwidthCloud").Unlimited = true;
                        Find<BandwidthFlatControl>(form, "bandwidthLocal").Unlimited = true;
                        return AccountDialogTests.Click(form, "btnOK");
                    },
                    AccountDialogTests.CloseMessage,
                    () => form.Visible && ++kept > 0 && AccountDialogTests.Click(form, "btnCancel")))
                {
                    Find<Button>(options, "m_AddButton").PerformClick();
                }
                // Two means the dialog stayed open after both refusals. Cancel afterwards must
                // leave the schedule list empty.
                Assert.Equal(2, kept);
                Assert.Empty(Find<ListView>(options, "m_ScheduleListView").Items);
            }
        }

        [UiFact]
        public void AScheduleHoldsOnItsDaysAndAnOvernightOneIntoTheNextMorning()
        {
            // An overnight window from 22:00 to 06:00, on Mondays only.
            var schedule = new BandwidthSchedule { WeekDays = new List<DayOfWeek> { DayOfWeek.Monday }, DayStartTime = DateTime.Today.AddHours(22), DayFinishTime = DateTime.Today.AddHours(6) };
            DateTime monday = new DateTime(2026, 12, 14);
            // The date used is a Monday. Monday 23:00 is inside the window, and Tuesday 02:00
            // still counts as the tail of Monday night.
            Assert.True(schedule.IsActive(monday.AddHours(23)));
            Assert.True(schedule.IsActive(monday.AddDays(1).AddHours(2)));
            // Monday 02:00 would be the tail of Sunday night, and Sunday is not a schedule day.
            // Tuesday 23:00 starts a night on a day that is not in the list either.
            Assert.False(schedule.IsActive(monday.AddHours(2)));
            Assert.False(schedule.IsActive(monday.AddHours(12)));
            Assert.False(schedule.IsActive(monday.AddDays(1).AddHours(23)));
        }

        [UiFact]
        public void TheOptionsTabsHaveTheirTitlesNotTheirPagesNames()
        {
            using (var options = new Options())
            {
                // Compares the captions users see, not TabPage names such as "GeneralOptions".
                Assert.Equal(new[] { "General", "Paths", "Proxy", "Bandwidth" }, Find<TabControl>(options, "tabs").TabPages.Cast<TabPage>().Select(p => p.Text));
            }
        }
    }
}
