using System.Diagnostics;
using System.IO;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Status;
using Xunit;

namespace TorbeRo.Tests.Runner
{
	/// <summary>
	/// The runner as a process of its own: BackupPlanRunner.exe &lt;planId&gt; &lt;settingsFolder&gt;.
	/// </summary>
	public class RunnerProcessTests : RunnerFixture
	{
		private int RunRunner(BasePlan plan, string temp)
		{
			string runner = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, BasePlan.RunnerFileName);
			ProcessStartInfo info = new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\"", runner, plan.ID, Folder)) { UseShellExecute = false };
			info.EnvironmentVariables["TMPDIR"] = temp;
			using (Process process = Process.Start(info))
			{
				Assert.True(process.WaitForExit(60000));
				return process.ExitCode;
			}
		}

		[Fact]
		public void TheRunnerRestoresWithoutALicenceAndStopsABackupAtTheGate()
		{
			string a = Write("src/a.txt", "one");
			Plan backup = new Plan { ConnectionID = Cloud.ID };
			backup.Items.Add(new PlanItem { Path = Path.GetDirectoryName(a) });
			Assert.Equal(ExecutionStatus.Success, new FileBackupTests.BehindGate(Save(backup)).Run());
			string destination = Path.Combine(Folder, "restored");
			RestorePlan restore = new RestorePlan { ConnectionID = Cloud.ID, Destination = destination };
			restore.Items.Add(new PlanItem { Path = Path.GetDirectoryName(a) });
			string temp = Directory.CreateDirectory(Path.Combine(Folder, "temp")).FullName;

			Assert.Equal(0, RunRunner(Save(restore), temp));
			Assert.Equal("one", File.ReadAllText(destination + a));
			Assert.Equal(1, RunRunner(backup, temp));
			// The stand-ins of the child process keep their data under the settings folder, not its temporary folder.
			Assert.Empty(Directory.GetDirectories(temp));
		}
	}
}
