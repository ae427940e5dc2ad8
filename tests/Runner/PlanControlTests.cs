using System.IO;
using System.Threading;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Status;
using Xunit;

namespace TorbeRo.Tests.Runner
{
	/// <summary>
	/// Pause, resume and stop reach a running file backup through plan flags, as the console
	/// and the tool send them (BasePlan.Stop).
	/// </summary>
	public class PlanControlTests : RunnerFixture
	{
		private ExecutionStatus result;

		private Thread Start(Plan plan, string log)
		{
			FileBackupTests.BehindGate engine = new FileBackupTests.BehindGate(plan);
			Thread run = new Thread(() => result = engine.Run()) { IsBackground = true };
			run.Start();
			for (int i = 0; i < 1200 && !File.Exists(log); i++)
			{
				Thread.Sleep(50);
			}
			Assert.True(File.Exists(log), "the pre-action did not start within a minute");
			PlanFlagStore.Save(new PlanFlag(plan.ID) { Paused = true });
			for (int i = 0; i < 1200 && !engine.IsPaused(); i++)
			{
				Thread.Sleep(50);
			}
			Assert.True(engine.IsPaused(), "the run did not pause within a minute");
			// The pre-action ends once the run is paused; the uploads come after it.
			File.WriteAllText(log + ".go", string.Empty);
			Thread.Sleep(2000);
			return run;
		}

		[Fact]
		public void PauseHoldsTheUploadsResumeLetsThemGoStopEndsTheRun()
		{
			string a = Write("src/a.txt", "one");
			string log = Path.Combine(Folder, "pre.log");
			Plan plan = new Plan { ConnectionID = Store.ID };
			plan.Items.Add(new PlanItem { Path = Path.GetDirectoryName(a) });
			plan.Actions.Pre = new BackupActionPre { Enabled = true, FullCommandLine = "echo pre > " + log + "; while [ ! -e " + log + ".go ]; do sleep 0.1; done" };
			Save(plan);

			Thread run = Start(plan, log);
			Assert.False(Directory.Exists(Store.Bucket));
			PlanFlagStore.Save(new PlanFlag(plan.ID) { Paused = false });
			run.Join();
			Assert.Equal(ExecutionStatus.Success, result);
			Assert.True(Directory.Exists(Store.Bucket));

			// Stopped while paused, with a file still to upload: a plan (object) of its own, since the first
			// run's engine still listens for its plan's flags in this process.
			File.Delete(log);
			File.Delete(log + ".go");
			Plan second = new Plan { ConnectionID = Store.ID, Actions = plan.Actions };
			second.Items.Add(new PlanItem { Path = Path.GetDirectoryName(Write("other/b.txt", "two")) });
			run = Start(Save(second), log);
			second.Stop();
			run.Join();
			Assert.Equal(ExecutionStatus.Interrupted, result);
		}
	}
}
