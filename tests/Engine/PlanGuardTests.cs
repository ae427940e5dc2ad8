using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using TorbeRo.Backup.Engine;
using Xunit;

// Every test sets the one process-wide settings folder (EngineSettings.DefaultSettingsFolder), so
// the test classes must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TorbeRo.Tests.Engine
{
	/// <summary>
	/// One run per plan, and flags from outside reach the run.
	/// </summary>
	public class PlanGuardTests : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "guard-" + Guid.NewGuid());

		public PlanGuardTests()
		{
			EngineSettings.DefaultSettingsFolder = folder;
		}

		public void Dispose()
		{
			TempFolder.Delete(folder);
		}

		[Fact]
		public void ASecondRunOfARunningPlanIsRefused()
		{
			string name = "PlanIsRunning_" + Guid.NewGuid();
			string lockFile = Path.Combine(folder, "Locks", name + ".lock");
			Directory.CreateDirectory(Path.GetDirectoryName(lockFile));

			// Another process runs the plan: it holds the lock file as the runner does.
			ProcessStartInfo info = new ProcessStartInfo("python3", "-c \"import fcntl,sys,time; f=open(sys.argv[1],'a+'); fcntl.lockf(f, fcntl.LOCK_EX, 1, 0); print('held', flush=True); time.sleep(30)\" \"" + lockFile + "\"");
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			using (Process other = Process.Start(info))
			{
				Assert.Equal("held", other.StandardOutput.ReadLine());
				Assert.True(LockManager.IsPlanRunning(name));
				other.Kill();
				other.WaitForExit();
			}

			// That run has ended: this one takes the lock, and a second run in it is refused.
			Assert.False(LockManager.IsPlanRunning(name));
			Assert.True(LockManager.IsPlanRunning(name));
		}

		[Fact]
		public void AStopFlagReachesTheRun()
		{
			Guid planId = Guid.NewGuid();
			PlanFlag seen = null;
			ManualResetEvent arrived = new ManualResetEvent(false);
			PlanFlagStore.AddChangedHandler(new EventHandler<PlanFlagArgs>((sender, args) =>
			{
				if (args.GetFlag() != null && args.GetFlag().PlanID == planId && args.GetFlag().ForceInterrupt)
				{
					seen = args.GetFlag();
					arrived.Set();
				}
			}));

			PlanFlagStore.Save(new PlanFlag(planId));
			PlanFlagStore.Save(new PlanFlag(planId) { ForceInterrupt = true });

			Assert.True(arrived.WaitOne(60000));
			Assert.Equal(folder, seen.PlanFolder);
			Assert.False(seen.Paused);
		}
	}
}
