using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using TorbeRo.Stubs;
using Xunit;

namespace TorbeRo.Tests.Cli
{
    /// <summary>
    /// The backup, list, database, diagnostic and launch commands, run as Main runs them.
    /// </summary>
    public partial class CommandLineToolTests
    {
        private string WebServiceFolder(string service)
        {
            StandInSettings.UseSettingsFolder(folder);
            return Path.Combine(folder, "StandIns", "WebService", service);
        }

        [Fact]
        public void DiagnosticSendsTheZippedLogsWithTheNotificationAddress()
        {
            string requests = WebServiceFolder("ReportIssue");
            Directory.CreateDirectory(Path.Combine(folder, "Logs"));
            File.WriteAllText(Path.Combine(folder, "Logs", "BackupPlanRunner.log"), "run");
            Assert.Contains("The diagnostic logs have been sent.", Run("diagnostic", "-name", "Ann", "-problem", "slow"));
            Assert.Equal("Ann", File.ReadAllText(Path.Combine(requests, "1", "name")));
            Assert.Equal("me@localhost", File.ReadAllText(Path.Combine(requests, "1", "email")));
            byte[] zip = Convert.FromBase64String(File.ReadAllText(Path.Combine(requests, "1", "logs")));
            // A zip file (PK) that holds the tool's log.
            Assert.StartsWith("PK", Encoding.ASCII.GetString(zip));
            Assert.Contains("BackupPlanRunner.log", Encoding.ASCII.GetString(zip));
        }

        [Fact]
        public void LaunchStartsTheDownloadedInstallerWithTheProgramFolder()
        {
            string published = Path.Combine(WebServiceFolder("Updates"), "published");
            Directory.CreateDirectory(published);
            string mark = Path.Combine(folder, "installer-ran");
            string installer = Path.Combine(published, InstallerFinder.InstallerFileName);
            File.WriteAllText(installer, "#!/bin/sh\necho \"$@\" > '" + mark + "'\n");
            Process.Start("chmod", "+x " + installer).WaitForExit();
            File.Delete(Path.Combine(Path.GetTempPath(), InstallerFinder.InstallerFileName));
            Assert.Contains("Launching the installer...", Run("launch"));
            for (int i = 0; i < 50 && !File.Exists(mark); i++)
            {
                Thread.Sleep(100);
            }
            Assert.Contains("/DIR=", File.ReadAllText(mark));
        }

        [Fact]
        public void LaunchReportsAMissingInstaller()
        {
            WebServiceFolder("Updates");
            Assert.Contains("The installer was not found", Run("launch"));
            Assert.Equal(1, exitCode);
        }
    }
}
