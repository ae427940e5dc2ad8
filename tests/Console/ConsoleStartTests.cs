using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Controls.Options;
using TorbeRo.Backup.Engine;
using TorbeRo.Stubs;
using TorbeRo.Stubs.Licensing;
using Xunit;

namespace TorbeRo.Tests.Console
{
    [Collection("settings folder")]
    public class ConsoleStartTests
    {
        /// <summary>
        /// This is the exit code these tests expect from a start that fails.
        /// </summary>
        private const int Failed = int.MinValue;

        public ConsoleStartTests()
        {
            // xUnit builds a new instance per test, so each test gets its own empty settings
            // folder.
            EngineSettings.DefaultSettingsFolder = Path.Combine(Path.GetTempPath(), "constart-" + Guid.NewGuid().ToString("N"));
            StandInSettings.UseSettingsFolder(EngineSettings.DefaultSettingsFolder);
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        private static void Click(Form form, string name)
        {
            Find<Button>(form, name).PerformClick();
        }

        /// <summary>
        /// Runs the console's Main; each step acts on the form open at that moment (once all ran,
        /// open forms are closed, so a start that goes elsewhere cannot hang the test).
        /// </summary>
        private static int Start(string[] args, params Action<Form>[] steps)
        {
            var queue = new Queue<Action<Form>>(steps);
            Exception failure = null;
            EventHandler idle = (s, e) =>
            {
                // The last visible form in OpenForms is taken as the newest one, the one a step
                // should act on.
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                if (form == null)
                    return;
                // Once the steps are used up or one has thrown, every further form is closed so
                // Main can return. Only the first failure is kept.
                if (queue.Count == 0 || failure != null)
                {
                    failure = failure ?? new Exception("Unexpected form: " + form.GetType().Name + " " + form.Text);
                    form.Close();
                    return;
                }
                // Each Idle runs one step. A step that leaves its form open has the next step act
                // on that same form.
                try { queue.Dequeue()(form); }
                catch (Exception ex) { failure = ex; }
            };
            Application.Idle += idle;
            try
            {
                // Main runs on this thread, so its message loops raise the Idle events that drive
                // the steps.
                int code = (int)typeof(AskMasterPassword).Assembly.EntryPoint.Invoke(null, new object[] { args });
                if (failure != null)
                    throw new Exception("A step failed", failure);
                // Every step must have run. A start that ended too early fails here.
                Assert.Empty(queue);
                return code;
            }
            finally
            {
                // The handler is removed so later tests don't drive their forms with it.
                Application.Idle -= idle;
            }
        }

        [UiFact]
        public void PlainStartEndsAtTheLicenceFormWhereTheServerRefusesActivationAndTrial()
        {
            Assert.Equal(0, Start(new string[0], form =>
            {
                Assert.IsType<UnregisteredForm>(form);
                Find<TextBox>(form, "txtEmail").Text = "user@example.org";
                Find<TextBox>(form, "txtKey").Text = "KEY-1";
                Click(form, "btnActivate");
                Assert.Equal(LicenseServer.Refusal, Find<Label>(form, "lblError").Text);
                // Clearing the label proves the trial refusal writes it again rather than leaving
                // the activation error.
                Find<Label>(form, "lblError").Text = "";
                Click(form, "btnTrial");
                Assert.Equal(LicenseServer.Refusal, Find<Label>(form, "lblError").Text);
                Assert.True(form.Visible);
                Click(form, "btnClose");
            }));
            Assert.False(LicenseGate<LicensedProduct>.HasLicense());
        }

        [UiFact]
        public void MasterPasswordIsAskedFirstRefusedWhenWrongAndCancellingEndsTheStartAsFailed()
        {
            AppOptionsStore.GetOptions().MasterPassword = "s3cret";
            AppOptionsStore.SaveOptions();
            Action<Form> wrongThenRight = form =>
            {
                Assert.IsType<AskMasterPassword>(form);
                // This differs only in case, so a case-insensitive check would let it through.
                Find<TextBox>(form, "txtPassword").Text = "S3cret";
                Click(form, "btnOK");
                Assert.True(form.Visible);
                Assert.NotEmpty(Find<Label>(form, "lblError").Text);
                Find<TextBox>(form, "txtPassword").Text = "s3cret";
                Click(form, "btnOK");
            };
            Assert.Equal(0, Start(new string[0], wrongThenRight, form => { Assert.IsType<UnregisteredForm>(form); Click(form, "btnClose"); }));
            // The password saved earlier still applies, so this start opens at the prompt.
            // Cancelling makes Main return Failed.
            Assert.Equal(Failed, Start(new string[0], form => Click(form, "btnCancel")));
        }

        [UiFact]
        public void MaintenanceSwitchesAskTheirStandInsAndARefusedOneFailsWithoutAWindow()
        {
            Action<Form> errorBox = box => { Assert.Equal(ErrorReporter.GetTitle(), box.Text); box.Close(); };
            Assert.Equal(0, Start(new[] { "/releaselicense" }, errorBox));
            Assert.Equal(2000, Start(new[] { "/stopservice" }));
            Assert.Equal(Failed, Start(new[] { "-StopService" }));
            // The service is already stopped, so this stop is refused and never reaches it
            // (Requests holds one stop). With /mainwindow the refusal appears as an error box.
            Assert.Equal(Failed, Start(new[] { "/stopservice", "/mainwindow", "4242" }, errorBox));
            Assert.Equal(2000, Start(new[] { "/startservice" }));
            Assert.Equal(2000, Start(new[] { "/restartservice" }));
            Assert.Equal(new[] { "stop", "start", "restart" }, WindowsServiceManager.GetService().Requests);
            Assert.True(WindowsServiceManager.GetService().Running);

            // A driver that isn't installed cannot be removed.
            Assert.Equal(Failed, Start(new[] { "/removediskdriver" }));
            Assert.Equal(1000, Start(new[] { "/installdiskdriver" }));
            Assert.Equal(1000, Start(new[] { "/removediskdriver" }));
            Assert.Equal(new[] { "install", "remove" }, VirtualDiskOptions.GetDriver().Requests);
            Assert.False(VirtualDiskOptions.GetDriver().Installed);

            // This points Mono's local event log at the test's settings folder.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(EngineSettings.DefaultSettingsFolder, "EventLog"));
            Assert.Equal(0, Start(new[] { "/createeventsource" }));
            Assert.True(EventLog.SourceExists(EngineSettings.ProductName));
        }

        [UiFact]
        public void ServiceAccountNeedsAWindowAndRestartsTheServiceOnlyWhenAllowed()
        {
            // Without /mainwindow no account dialog opens, and the start continues to the licence
            // form.
            Assert.Equal(0, Start(new[] { "/serviceaccount" }, form => { Assert.IsType<UnregisteredForm>(form); Click(form, "btnClose"); }));
            Assert.Equal(2000, Start(new[] { "/serviceaccount", "/mainwindow", "4242", "/editaccountname", "0" }, form =>
            {
                // With /editaccountname the restart box is disabled, and the change is sent
                // without a restart request.
                Assert.False(Find<CheckBox>(form, "chkRestart").Enabled);
                Find<TextBox>(form, "txtAccount").Text = @"HOST\backup";
                Click(form, "btnOK");
            }));
            Assert.Equal(2000, Start(new[] { "/serviceaccount", "/mainwindow", "4242" }, form =>
            {
                // On a plain /serviceaccount start, restart is checked and the account saved
                // before is prefilled, which adds the single restart request.
                Assert.True(Find<CheckBox>(form, "chkRestart").Checked);
                Assert.Equal(@"HOST\backup", Find<TextBox>(form, "txtAccount").Text);
                Click(form, "btnOK");
            }));
            Assert.Equal(new[] { @"account HOST\backup", @"account HOST\backup", "restart" }, WindowsServiceManager.GetService().Requests);
        }
    }
}
