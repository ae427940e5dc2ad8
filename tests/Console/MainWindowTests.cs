using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using TorbeRo.Backup.Console;
using TorbeRo.Backup.Console.Controls;
using TorbeRo.Backup.Console.Controls.Pages;
using TorbeRo.Backup.Console.Controls.TabControl;
using TorbeRo.Backup.Console.Dialogs;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Utils.Report;
using TorbeRo.Wizard;
using Xunit;
using static TorbeRo.Tests.Ui;

namespace TorbeRo.Tests.Console
{
    [Collection("settings folder")]
    public class MainWindowTests
    {
        /// <summary>
        /// These IDs are static, so every test in the class uses the same two IDs.
        /// </summary>
        private static readonly Guid PlanA = Guid.NewGuid(), PlanB = Guid.NewGuid();

        private static void UseTempSettings()
        {
            EngineSettings.DefaultSettingsFolder = Path.Combine(Path.GetTempPath(), "mainwin-" + Guid.NewGuid().ToString("N"));
        }

        /// <summary>
        /// The events table is written directly. The plan is stored as its GUID string and the time
        /// as DateTime ticks of the value given, here local time.
        /// </summary>
        private static void AddEvent(long run, Guid plan, OperationTypes type, string message, string file, long size, DateTime time)
        {
            Directory.CreateDirectory(EngineSettings.DefaultSettingsFolder);
            using (var c = new SqliteConnection("Data Source=" + Path.Combine(EngineSettings.DefaultSettingsFolder, "history.db")))
            {
                c.Open();
                // IF NOT EXISTS lets repeated calls add rows to the same database file.
                new SqliteCommand("CREATE TABLE IF NOT EXISTS events (id INTEGER PRIMARY KEY, run INTEGER, plan TEXT NOT NULL, account TEXT, "
                    + "operation INTEGER NOT NULL, message TEXT, file TEXT, size INTEGER, time INTEGER NOT NULL)", c).ExecuteNonQuery();
                var insert = new SqliteCommand("INSERT INTO events (run, plan, operation, message, file, size, time) VALUES (@r, @p, @o, @m, @f, @s, @t)", c);
                insert.Parameters.AddWithValue("@r", run);
                insert.Parameters.AddWithValue("@p", plan.ToString());
                insert.Parameters.AddWithValue("@o", (int)type);
                insert.Parameters.AddWithValue("@m", message);
                insert.Parameters.AddWithValue("@f", file);
                insert.Parameters.AddWithValue("@s", size);
                insert.Parameters.AddWithValue("@t", time.Ticks);
                insert.ExecuteNonQuery();
            }
        }

        [UiFact]
        public void TheWindowShowsEachTabACardPerPlanAndItsRunStopAndHistory()
        {
            UseTempSettings();
            var account = new FileSystemConnection { DisplayName = "Local", Path = Path.Combine(EngineSettings.DefaultSettingsFolder, "storage") };
            EngineSettings.Instance.Accounts.Add(account);
            EngineSettings.Save();
            PlanManager.SavePlan(new Plan { ID = PlanA, Name = "Documents", ConnectionID = account.ID });
            PlanManager.SavePlan(new Plan { Name = "Photos", ConnectionID = account.ID });
            PlanManager.SavePlan(new RestorePlan { ID = PlanB, Name = "Restore documents" });
            // As at the console's start, the UI-initialised wait is held (an earlier window released it); a watchdog ends a hang.
            var uiInitialized = (System.Threading.ManualResetEvent)typeof(EngineSettings).GetField("uiInitialized", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            uiInitialized.Reset();
            bool hung = false;
            // After 45 seconds the watchdog releases the wait and sets hung, so a blocked window
            // fails the test instead of stopping the run.
            var watchdog = new System.Threading.Timer(s => { hung = true; uiInitialized.Set(); }, null, 45000, System.Threading.Timeout.Infinite);
            using (var form = new ConsoleForm())
            {
                form.Show();
                // The welcome page shows two overview cards, one for each backup plan; the restore
                // plan adds none there.
                Pump(() => hung || All(form.MainControl.welcomePage).OfType<PlanControlOverview>().Count() == 2);
                watchdog.Dispose();
                Assert.False(hung, "the window hangs on opening");
                var main = form.MainControl;
                // The first word of each card's first control is compared after sorting, so the
                // order in which cards load does not matter.
                Assert.Equal(new[] { "Documents", "Photos" }, All(main.welcomePage).OfType<PlanControlOverview>().Select(l => l.Controls[0].Text.Split(' ')[0]).OrderBy(n => n));
                foreach (MainControlTab tab in new[] { MainControlTab.BackupPlans, MainControlTab.RestorePlans, MainControlTab.Storage, MainControlTab.Welcome })
                {
                    main.SelectTab(tab);
                    Pump(() => main.SelectedTab == tab);
                    Assert.Equal(tab, main.SelectedTab);
                }
                // Cards fill in after their tabs are shown, so the loop pumps until both pages
                // have them.
                Pump(() => Cards(main.backupPlansPage).Count() == 2 && Cards(main.restorePlansPage).Any());
                Assert.Equal(2, Cards(main.backupPlansPage).Count());
                Assert.Single(Cards(main.restorePlansPage));

                PlanController controller = ErrorReporter.Backup().Plans.Single(p => p.Plan.ID == PlanA);
                controller.StartPlan(form);
                Assert.True(File.Exists(TorbeRo.Backup.Engine.Status.PlanStatus.GetFileName(PlanA)));
                controller.StopPlan();
                // Stopping writes the plan's flag file, whose fifth line must hold "True".
                Assert.Contains("True", File.ReadAllLines(Path.Combine(EngineSettings.DefaultSettingsFolder, "Flags", PlanA + ".flag"))[4]);
            }
        }

        [UiFact]
        public void ACardCopiesItsIdAndNameClonesUnderTheNameGivenAndDeletesWhenConfirmed()
        {
            UseTempSettings();
            PlanManager.SavePlan(new Plan { ID = PlanA, Name = "Documents" });
            using (var form = new ConsoleForm())
            {
                form.Show();
                form.MainControl.SelectTab(MainControlTab.BackupPlans);
                var page = form.MainControl.backupPlansPage;
                Pump(() => Cards(page).Any());
                // The context menu is taken from the first child control of the card that has one.
                ToolStripItemCollection menu = All(Cards(page).Single()).Select(c => c.ContextMenuStrip).First(m => m != null).Items;
                menu["copyIDToClipboardToolStripMenuItem"].PerformClick();
                Assert.Equal(PlanA.ToString(), Clipboard.GetText());
                menu["copyNameToClipboardToolStripMenuItem"].PerformClick();
                Assert.Equal("Documents", Clipboard.GetText());

                // The timer answers the Yes/No box with this value. It is No first, so the first
                // delete is refused.
                DialogResult answer = DialogResult.No;
                var timer = new Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    // ToList copies the open forms, because clicking buttons can close forms while
                    // the loop runs.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != form && f.Visible).ToList())
                    {
                        if (f is ClonePlanDialog)
                        {
                            Find<TextBox>(f, "txtPlanName").Text = "Documents 2";
                            ((Button)f.AcceptButton).PerformClick();
                        }
                        else All(f).OfType<Button>().First(b => b.Text.Replace("&", "") == answer.ToString()).PerformClick(); // the Yes/No box
                    }
                };
                timer.Start();
                menu["clonePlanToolStripMenuItem"].PerformClick();
                Pump(() => Cards(page).Count() == 2);
                Assert.Equal(new[] { "Documents", "Documents 2" }, PlanManager.GetPlans().Select(p => p.Name).OrderBy(n => n));
                PlanControl card = Cards(page).Single(c => c.PlanName == "Documents 2");
                var delete = All(card).OfType<LinkLabel>().Single(l => l.Text == "Delete");
                MethodInfo click = typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance);
                click.Invoke(delete, new object[] { new LinkLabelLinkClickedEventArgs(delete.Links[0]) });
                // One pass of the message loop lets the refused delete finish; both cards must
                // remain.
                Application.DoEvents();
                Assert.Equal(2, Cards(page).Count());
                answer = DialogResult.Yes;
                click.Invoke(delete, new object[] { new LinkLabelLinkClickedEventArgs(delete.Links[0]) });
                Pump(() => Cards(page).Count() == 1);
                timer.Stop();
                Assert.Equal("Documents", Cards(page).Single().PlanName);
            }
        }

        [UiFact]
        public void ARestoreCardRunsStopsOpensItsWizardAndDeletesWhenConfirmed()
        {
            UseTempSettings();
            PlanManager.SavePlan(new RestorePlan { ID = PlanB, Name = "Restore documents" });
            using (var form = new ConsoleForm())
            {
                form.Show();
                form.MainControl.SelectTab(MainControlTab.RestorePlans);
                var page = form.MainControl.restorePlansPage;
                Pump(() => Cards(page).Any());
                PlanControl card = Cards(page).Single();
                MethodInfo click = typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance);
                Action<string, Func<bool>> follow = (text, done) =>
                {
                    var link = All(card).OfType<LinkLabel>().First(l => l.Text == text);
                    click.Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
                    Pump(done);
                };
                follow(TorbeRo.Backup.Console.Properties.Resources.linkTextRun, () => File.Exists(TorbeRo.Backup.Engine.Status.PlanStatus.GetFileName(PlanB)));
                Assert.True(File.Exists(TorbeRo.Backup.Engine.Status.PlanStatus.GetFileName(PlanB)));
                ErrorReporter.Restore().Plans.Single().StopPlan(); // the card shows Stop once the runner reports it running
                Assert.Contains("True", File.ReadAllLines(Path.Combine(EngineSettings.DefaultSettingsFolder, "Flags", PlanB + ".flag"))[4]);

                var opened = new System.Collections.Generic.List<Form>();
                var timer = new Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != form && f.Visible).ToList())
                    {
                        opened.Add(f);
                        // The exit message is turned off before the wizard is disposed, so no
                        // further box comes up for the timer.
                        if (f is WizardForm) { ((WizardForm)f).ShowExitMessage = false; f.Dispose(); }
                        else All(f).OfType<Button>().First(b => b.Text.Replace("&", "") == "Yes").PerformClick(); // the Yes/No box
                    }
                };
                timer.Start();
                follow("Edit", () => opened.Any());
                Assert.IsType<WizardForm>(opened.Single());
                follow("Delete", () => !Cards(page).Any());
                timer.Stop();
                Assert.Empty(Cards(page));
                Assert.Empty(PlanManager.GetPlans());
            }
        }

        [UiFact]
        public void TheMenuAndToolBarOpenTheAccountAndOptionsDialogsAndAWizardForEachKindOfPlan()
        {
            UseTempSettings();
            using (var form = new ConsoleForm())
            {
                form.Show();
                var opened = new System.Collections.Generic.List<Type>();
                var timer = new Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != form && f.Visible).ToList())
                    {
                        opened.Add(f.GetType());
                        if (f is WizardForm) ((WizardForm)f).ShowExitMessage = false;
                        f.Close();
                    }
                };
                timer.Start();
                // The File menu is found by its position as the first top-level item.
                var file = (ToolStripMenuItem)form.MainMenuStrip.Items[0];
                foreach (string item in new[] { "&Storage accounts...", "&Options..." })
                    file.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == item).PerformClick();
                // The first button of the tool strip that is not the menu opens a plan wizard.
                form.Controls.OfType<ToolStrip>().Single(t => !(t is MenuStrip)).Items[0].PerformClick();
                // The first File item holds one sub-item for each kind of plan, and each opens a
                // wizard.
                var kinds = ((ToolStripMenuItem)file.DropDownItems[0]).DropDownItems;
                foreach (ToolStripItem kind in kinds) kind.PerformClick();
                file.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "New &restore plan").PerformClick();
                timer.Stop();
                // The expected order is account dialog and options first, then wizards for the
                // tool button, each plan kind and the restore plan: 2 + kinds.Count wizards.
                Assert.Equal(new[] { typeof(AccountDialog), typeof(Options) }.Concat(Enumerable.Repeat(typeof(WizardForm), 2 + kinds.Count)), opened);
            }
        }

        private static System.Collections.Generic.IEnumerable<PlanControl> Cards(Control page)
        {
            // Cards sit one level below the page, inside its child controls.
            return page.Controls.OfType<Control>().SelectMany(c => c.Controls.OfType<PlanControl>());
        }

        [UiFact]
        public void HistoryFiltersByTypePlanAndPeriodSortsAndExports()
        {
            UseTempSettings();
            PlanManager.SavePlan(new Plan { ID = PlanA, Name = "Documents" });
            PlanManager.SavePlan(new RestorePlan { ID = PlanB, Name = "Restore documents" });
            DateTime now = DateTime.Now;
            // Plan A has run 1 three days ago and run 2 a few minutes ago, with two events. The
            // restore plan has run 7.
            AddEvent(1, PlanA, OperationTypes.Backup, null, "old.txt", 30, now.AddDays(-3));
            AddEvent(2, PlanA, OperationTypes.Backup, "Access denied", "locked.txt", 5, now.AddMinutes(-5));
            AddEvent(2, PlanA, OperationTypes.Purge, null, "gone.txt", 2, now.AddMinutes(-4));
            AddEvent(7, PlanB, OperationTypes.Restore, null, "back.txt", 1, now.AddMinutes(-3));
            using (var form = new ConsoleForm())
            {
                form.Show();
                form.MainControl.SelectTab(MainControlTab.History);
                var history = form.MainControl.historyPage;
                var types = Find<ComboBox>(history, "cmbOperationTypes");
                var plans = Find<ComboBox>(history, "cmbPlans");
                var period = Find<ComboBox>(history, "cmbPeriod");
                var list = Find<ListView>(history, "lsvHistory");
                // The default period leaves out the event from three days back, and rows come
                // newest first.
                Assert.Equal(new[] { "back.txt", "gone.txt", "locked.txt" }, Rows(list));
                // No operation type in the filter list may have an empty name.
                Assert.DoesNotContain("", types.Items.Cast<HistoryVirtualControl.OperationTypeItem>().Select(t => t.Name));

                period.SelectedItem = period.Items.Cast<HistoryVirtualControl.TimePeriodItem>().Single(p => p.PeriodType == HistoryVirtualControl.TimePeriod.AllTime);
                Assert.Equal(new[] { "back.txt", "gone.txt", "locked.txt", "old.txt" }, Rows(list));
                types.SelectedIndex = 1; // Backup
                Assert.Equal(new[] { "locked.txt", "old.txt" }, Rows(list));
                types.SelectedIndex = 0;
                plans.SelectedItem = plans.Items.Cast<PlanController>().Single(p => p.Plan.ID == PlanA);
                Assert.Equal(new[] { "gone.txt", "locked.txt", "old.txt" }, Rows(list));
                // The last run of plan A is run 2, so only its two events remain.
                period.SelectedItem = period.Items.Cast<HistoryVirtualControl.TimePeriodItem>().Single(p => p.PeriodType == HistoryVirtualControl.TimePeriod.LastRun);
                Assert.Equal(new[] { "gone.txt", "locked.txt" }, Rows(list));

                // After sorting by the third column, the two rows change places.
                typeof(ListView).GetMethod("OnColumnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { new ColumnClickEventArgs(2) });
                Assert.Equal(new[] { "locked.txt", "gone.txt" }, Rows(list));

                string csv = Path.Combine(EngineSettings.DefaultSettingsFolder, "history.csv");
                // Mono's save dialog opens in the desktop folder; where that is missing, a box that says so can come up in
                // front of it and hold the timer below.
                Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
                var timer = new Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != form && f.Visible).ToList())
                    {
                        // The save dialog's file name box is an editable plain ComboBox.
                        // Subclasses are left out so other combo boxes are not picked.
                        var name = All(f).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown && c.GetType() == typeof(ComboBox));
                        // Any other box is closed so it cannot hold up the save dialog.
                        if (name == null) { f.Close(); continue; }
                        name.Text = csv; // the save file dialog: file name, then its accept button
                        ((Button)f.AcceptButton).PerformClick();
                    }
                };
                timer.Start();
                Find<Button>(history, "btnToCSV").PerformClick();
                timer.Stop();
                string[] lines = File.ReadAllLines(csv);
                // The export is a header line plus the two rows of the current filter, in their
                // current order.
                Assert.Equal(3, lines.Length);
                // Text fields are quoted and the size is not, so the row starts with type, file
                // and 5.
                Assert.StartsWith("\"" + DisplayFormatter.GetOperationTypeName(OperationTypes.Backup) + "\",\"locked.txt\",5,", lines[1]);
                Assert.EndsWith(",\"Access denied\"", lines[1]);
            }
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        private static System.Collections.Generic.IEnumerable<Control> All(Control c)
        {
            // Walks all descendants depth first, each control before its children.
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        }

        /// <summary>The file column of the history list, once its rows have loaded.</summary>
        private static string[] Rows(ListView list)
        {
            // The list is virtual, so rows are fetched by index up to VirtualListSize.
            Func<ListViewItem[]> rows = () => Enumerable.Range(0, list.VirtualListSize).Select(i => list.Items[i]).ToArray();
            Pump(() => rows().Length > 0 && rows().All(r => r.ImageIndex >= 0)); // placeholders have no icon
            return rows().Select(r => r.SubItems[1].Text).ToArray();
        }
    }
}
