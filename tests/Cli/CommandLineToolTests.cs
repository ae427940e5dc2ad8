using System;
using System.IO;
using System.Linq;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Base.Schedule;
using Xunit;

namespace TorbeRo.Tests.Cli
{
    /// <summary>
    /// Drives the tool as its Main does, in a settings folder of its own.
    /// </summary>
    public partial class CommandLineToolTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets a folder of its own.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "cli-" + Guid.NewGuid());
        private readonly string source;
        private int exitCode;

        public CommandLineToolTests()
        {
            // Set before the first use of Instance below, so the settings are made in this folder.
            EngineSettings.DefaultSettingsFolder = folder;
            source = Path.Combine(folder, "docs");
            // Accounts[0] is the local one and Accounts[1] the cloud one; tests index them in this
            // order.
            EngineSettings.Instance.Accounts.Add(new FileSystemConnection { DisplayName = "Local", Bucket = Path.Combine(folder, "store") });
            EngineSettings.Instance.Accounts.Add(new S3Connection { DisplayName = "Cloud", Bucket = "b1" });
            EngineSettings.Instance.NotificationSettings.Email = "me@localhost";
            // Written out so that Main finds both accounts and the notification address.
            EngineSettings.Save();
        }

        public void Dispose()
        {
            TempFolder.Delete(folder);
        }

        /// <summary>
        /// Captures what Main prints and keeps its exit code for the asserts that follow.
        /// </summary>
        private string Run(params string[] args)
        {
            StringWriter output = new StringWriter();
            TextWriter old = System.Console.Out;
            System.Console.SetOut(output);
            try
            {
                exitCode = CommandLineTool.Main(args);
            }
            finally
            {
                // Restored even when Main throws, so later output does not go into this writer.
                System.Console.SetOut(old);
            }
            return output.ToString();
        }

        private Plan CreatePlan()
        {
            // -precontinue yes means the plan goes on after a failed pre-action, which shows as
            // TerminateOnFailure false.
            Run("add", "-name", "Docs", "-aname", "Local", "-folders", source, "-include", "*.doc;*.txt",
                "-every", "weekly", "-weekday", "mon,fri", "-at", "21:30", "-delete", "30",
                "-preaction", "echo pre", "-precontinue", "yes", "-postaction", "echo post", "-postonfailure", "yes",
                "-notification", "errorOnly", "-report", "yes", "-eventlog", "yes");
            return (Plan)PlanStore.FindByName("Docs");
        }

        [Fact]
        public void HelpListsTheCommandsAndReportsAnUnknownWord()
        {
            // With no arguments the tool prints its help.
            Assert.Contains("deleteplan", Run());
            Assert.Contains("Unexpected argument: frobnicate", Run("frobnicate"));
        }

        [Fact]
        public void AddCreatesAPlanWithWhatWasGiven()
        {
            Plan plan = CreatePlan();
            Assert.Equal(0, exitCode);
            Assert.Equal(EngineSettings.Instance.Accounts[0].ID, plan.ConnectionID);
            Assert.Equal(source, plan.Items.Single().Path);
            Assert.Equal(FilterTypes.Include, plan.BackupFilter.FilterType);
            Assert.Equal(new[] { "*.doc", "*.txt" }, plan.BackupFilter.Filters);
            Assert.True(plan.Schedule.Enabled);
            Assert.Equal(RecurType.Weekly, plan.Schedule.RecurType);
            Assert.Equal(new[] { DayOfWeek.Monday, DayOfWeek.Friday }, plan.Schedule.WeekDays.ToArray());
            Assert.Equal(21, plan.Schedule.Hour);
            Assert.Equal(30, plan.DeleteIfDeletedLocallyAfter);
            // Set by -precontinue yes.
            Assert.False(plan.Actions.Pre.TerminateOnFailure);
            Assert.True(plan.Actions.Post.RunOnBackupFailure);
            Assert.True(plan.Notification.OnlyOnFailure && plan.Notification.GenerateReport);
            Assert.True(plan.WindowsEventLogNotification.SendNotification);
        }

        [Fact]
        public void PlanListShowsPlansWithIdAndStatus()
        {
            Plan plan = CreatePlan();
            string output = Run("plan", "-list");
            Assert.Contains("1. Docs", output);
            Assert.Contains(plan.ID.ToString(), output);
            Assert.Contains("never run", output);
            // -list takes no value, so no such complaint may show.
            Assert.DoesNotContain("needs a value", output);
        }

        [Fact]
        public void PlanRunStartsTheRunnerOrReportsAnUnknownPlan()
        {
            string log = LicenseLimits.GetLogIDbyID(CreatePlan());
            Assert.Contains("The plan has started.", Run("plan", "-run", "Docs"));
            // The runner works apart from the tool; waits up to 60 s for the plan's log.
            for (int i = 0; i < 600 && !File.Exists(log); i++) System.Threading.Thread.Sleep(100);
            Assert.True(File.Exists(log), "the runner wrote no log for the plan");
            Assert.Contains("Plan not found: Nope", Run("plan", "-run", "Nope"));
            Assert.Equal(1, exitCode);
        }

        [Fact]
        public void ShowPlanPrintsItsSettings()
        {
            CreatePlan();
            // Lower-case "docs" still finds "Docs".
            string output = Run("showplan", "-name", "docs");
            Assert.Contains("Include: *.doc; *.txt", output);
            Assert.Contains("Weekly on Monday, Friday", output);
            Assert.Contains("Plan not found: Other", Run("showplan", "-name", "Other"));
            // "12ab" matches no plan ID.
            Assert.Contains("Plan not found: 12ab", Run("showplan", "-id", "12ab"));
        }

        [Fact]
        public void EditPlanRenamesChangesSourcesAndTurnsTheScheduleOff()
        {
            Plan plan = CreatePlan();
            string other = Path.Combine(folder, "other");
            Run("editplan", "-name", "Docs", "-newname", "Papers", "-folders", other, "-noschedule");
            Plan edited = (Plan)PlanStore.FindByName("Papers");
            // Same ID: the plan was changed, not made again.
            Assert.Equal(plan.ID, edited.ID);
            Assert.Equal(other, edited.Items.Single().Path);
            Assert.False(edited.Schedule.Enabled);
            Assert.Contains("The plan name (-name) or ID (-id) is not given.", Run("editplan", "-newname", "X"));
            Assert.Contains("Plan not found: 12ab", Run("editplan", "-id", "12ab", "-newname", "X"));
        }

        [Fact]
        public void EditPlanTakesTheAccountByName()
        {
            CreatePlan();
            Run("editplan", "-name", "Docs", "-aname", "Cloud");
            Assert.Equal(0, exitCode);
            Assert.Equal(EngineSettings.Instance.Accounts[1].ID, PlanStore.FindByName("Docs").ConnectionID);
        }

        [Fact]
        public void DeletePlanRemovesIt()
        {
            CreatePlan();
            Assert.Contains("Plan deleted: Docs", Run("deleteplan", "-name", "Docs"));
            Assert.Empty(PlanStore.GetPlans());
        }

        [Fact]
        public void EditAccountChangesNameKeysAndBucket()
        {
            Run("editaccount", "-target", "Cloud", "-name", "Cloud2", "-key", "K1", "-secretkey", "S1", "-bucket", "b2", "-ssl", "yes");
            // Read back from the folder the command saved to.
            EngineSettings.DefaultSettingsFolder = folder;
            S3Connection account = (S3Connection)EngineSettings.Instance.Accounts[1];
            Assert.Equal(new[] { "Cloud2", "K1", "S1", "b2" }, new[] { account.DisplayName, account.Key, account.SecretKey, account.Bucket });
            Assert.True(account.UseSSL);
            Assert.Contains("Account not found: Gone", Run("editaccount", "-target", "Gone"));
        }

        [Fact]
        public void DeleteRemovesTheNamedAccounts()
        {
            // Each name is handled: an unknown one is reported and the other two are still
            // removed.
            Assert.Contains("Account not found: Gone", Run("delete", "Local", "Cloud", "Gone"));
            EngineSettings.DefaultSettingsFolder = folder;
            Assert.Empty(EngineSettings.Instance.Accounts);
        }

        [Fact]
        public void OnlineActivationEndsInTheServersRefusal()
        {
            Assert.Contains("refused", Run("activate", "-email", "a@b.c", "-key", "K"));
            Assert.Equal(1, exitCode);
            Assert.False(Licensing<LicenseKind>.IsLicensed());
        }

        [Fact]
        public void OfflineRequestPrintsTheRequest()
        {
            string output = Run("activate", "-email", "a@b.c", "-key", "K", "-offlinerequest");
            // The printed request must equal the one built from the same address and key.
            Assert.Contains(Licensing<LicenseKind>.CreateOfflineRequest("a@b.c", "K"), output);
        }

        [Fact]
        public void OfflineActivationIsRefusedAndNeedsTheCreateDate()
        {
            Assert.Contains("-createdate is required", Run("activate", "-email", "a@b.c", "-key", "K", "-offlineactivation", "CODE"));
            Assert.Contains("could not be activated", Run("activate", "-email", "a@b.c", "-key", "K", "-offlineactivation", "CODE", "-createdate", "2024-01-01"));
        }

        [Fact]
        public void TrialIsRequestedAndRefusedButWithoutAnAccountNeedsAnEmail()
        {
            Assert.Contains("Requesting a trial... Error: The licence server refused the request.", Run("activate", "-trial", "yes"));
            Assert.Equal(1, exitCode);
            // With no accounts left, the trial asks for an e-mail address even though the
            // notification address is set.
            EngineSettings.Instance.Accounts.Clear();
            Assert.Contains("A valid e-mail address is needed", Run("activate", "-trial", "yes"));
        }

        [Fact]
        public void HelpOfACommandIsShownWithoutAnError()
        {
            // -help is not an error, so the exit code stays 0.
            Assert.StartsWith("Usage: list", Run("list", "-help"));
            Assert.Equal(0, exitCode);
        }

        [Fact]
        public void ResetAndStatusReportNoLicence()
        {
            Assert.Contains("This computer is not licensed.", Run("reset"));
            Assert.Contains("This computer is not licensed.", Run("license"));
        }
    }
}
