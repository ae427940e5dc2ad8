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

        private string MakeDocs()
        {
            Directory.CreateDirectory(source);
            File.WriteAllText(Path.Combine(source, "a.txt"), "alpha");
            File.WriteAllText(Path.Combine(source, "b.txt"), "beta beta");
            // The bucket is the source path without its leading slash, which is how the storage
            // folder lays it out under "store".
            return source.TrimStart('/');
        }

        [Fact]
        public void BackupUploadsTheDirectoryAndListShowsWhatTheStorageHolds()
        {
            string bucket = MakeDocs();
            string output = Run("backup", "-account", "Local", "-directory", source);
            Assert.Equal(0, exitCode);
            Assert.Contains("Directory added: " + source, output);
            Assert.Contains("Backed up: a.txt", output);
            Assert.Contains("Backed up: b.txt", output);
            // Each backed-up file becomes a folder of versions; one file in it means one upload.
            Assert.Single(Directory.GetFiles(Path.Combine(folder, "store", bucket, "b.txt")));

            File.WriteAllText(Path.Combine(source, "c.txt"), "new");
            output = Run("list", "-account", "Local", "-bucket", bucket, "-directory", source);
            string[] lines = output.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            // The storage folder: its two files with their stored size; the local directory: c.txt not backed up.
            Assert.Contains(lines, l => l.Contains(" 9  b.txt  "));
            Assert.Contains(lines, l => l.EndsWith("c.txt  unknown"));
            Assert.Contains("Bucket /" + bucket + ":", output);
            // Listing the parent bucket shows docs as a sub-folder.
            Assert.Contains("+ docs", Run("list", "-account", "Local", "-bucket", Path.GetDirectoryName(bucket)));
        }

        [Fact]
        public void BackupOfABucketUploadsItsFilesAgainAndAMissingBucketIsAnError()
        {
            string bucket = MakeDocs();
            Run("backup", "-account", "Local", "-directory", source);
            File.WriteAllText(Path.Combine(source, "a.txt"), "changed");
            // A minute ahead, so a.txt counts as changed even when both writes fall in the same
            // timestamp tick.
            File.SetLastWriteTimeUtc(Path.Combine(source, "a.txt"), DateTime.UtcNow.AddMinutes(1));
            // The target is the parent bucket; -b names a bucket that does not exist, so the run
            // backs up and still ends with exit code 1.
            string output = Run("backup", "-account", "Local", "-target", Path.GetDirectoryName(bucket), "-b", "nothing");
            Assert.Contains("Backed up: a.txt", output);
            Assert.Contains("Bucket not found: nothing", output);
            Assert.Equal(1, exitCode);
            // Two versions: the first upload and the changed one.
            Assert.Equal(2, Directory.GetFiles(Path.Combine(folder, "store", bucket, "a.txt")).Length);
        }

        [Fact]
        public void ListOfACloudAccountWithoutItsBucketReportsTheConnectionError()
        {
            StandInSettings.UseSettingsFolder(folder);
            Assert.Contains("Connection error:", Run("list", "-account", "Cloud", "-bucket", "x"));
            Assert.Equal(1, exitCode);
        }

        [Fact]
        public void DatabaseShrinkReportsEachStep()
        {
            string output = Run("database", "-shrink");
            Assert.Equal(0, exitCode);
            Assert.Contains("history database is shrunk", output);
            Assert.DoesNotContain("needs a value", output);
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
            // The logs field is stored as Base64.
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
            // The script has to be executable to be started.
            Process.Start("chmod", "+x " + installer).WaitForExit();
            // Removes a copy left in the temp folder by an earlier run, so launch has to fetch the
            // published one.
            File.Delete(Path.Combine(Path.GetTempPath(), InstallerFinder.InstallerFileName));
            Assert.Contains("Launching the installer...", Run("launch"));
            // The installer runs in its own process; waits up to 600 × 100 ms = 60 s for its mark.
            for (int i = 0; i < 600 && !File.Exists(mark); i++)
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
