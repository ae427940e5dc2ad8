using System.IO;
using System.Linq;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Status;
using Xunit;

namespace TorbeRo.Tests.Runner
{
	/// <summary>
	/// R1: the file backup engine Main runs for a Plan, driven from behind Run2's licence check.
	/// </summary>
	public class FileBackupTests : RunnerFixture
	{
		internal class BehindGate : InstantBackupTask
		{
			public BehindGate(Plan plan) : base(plan)
			{
			}

			/// <summary>
			/// Run2's steps after CheckLicense.
			/// </summary>
			public ExecutionStatus Run()
			{
				Initialize();
				OnBeforeStart();
				LogConnectionDetails();
				PrepareEnvironment();
				RunPreAction();
				Execute();
				GetStatus().UpdateTotalCounters();
				GetStatus().Save();
				RunPostAction(false);
				OnAfterStart();
				SaveFinalStatus();
				ReportResources();
				if (InterruptReason != TorbeRo.Backup.Engine.EngineInterruptedReason.Manual)
				{
					OnFinished();
				}
				GetStatus().SaveAlways();
				statusTimer.Dispose();
				Dispose();
				return GetStatus().Mode;
			}
		}

		[Fact]
		public void BackupUploadsChangesRunsActionsAndDropsDeletedFiles()
		{
			string a = Write("src/a.txt", "one");
			string b = Write("src/sub/b.txt", "two");
			string log = Path.Combine(Folder, "actions.log");
			Plan plan = new Plan { ConnectionID = Store.ID, DeleteCloudVersionIfDeletedLocally = true };
			plan.Items.Add(new PlanItem { Path = Path.GetDirectoryName(a) });
			plan.Actions.Pre = new BackupActionPre { Enabled = true, FullCommandLine = "echo \"pre run\" >> " + log };
			plan.Actions.Post = new BackupActionPost { Enabled = true, FullCommandLine = "echo post >> " + log };
			Save(plan);

			Assert.Equal(ExecutionStatus.Success, new BehindGate(plan).Run());
			Assert.Equal(new[] { "pre run", "post" }, File.ReadAllLines(log));
			int stored = Directory.GetFiles(Store.Bucket, "*", SearchOption.AllDirectories).Length;
			Assert.True(stored >= 2);

			File.WriteAllText(a, "one, changed");
			Assert.Equal(ExecutionStatus.Success, new BehindGate(plan).Run());
			Assert.Equal(1, PlanStatus.Load(plan.ID).UploadedFileCount);
			Assert.Equal(stored + 1, Directory.GetFiles(Store.Bucket, "*", SearchOption.AllDirectories).Length);

			File.Delete(a);
			Assert.Equal(ExecutionStatus.Success, new BehindGate(plan).Run());
			Assert.Equal(stored - 1, Directory.GetFiles(Store.Bucket, "*", SearchOption.AllDirectories).Length);
		}

		[Fact]
		public void ContinuousModePicksUpAChangeUntilStopped()
		{
			EngineSettings.Instance.InstantBackupInterval = System.TimeSpan.FromSeconds(1);
			string a = Write("src/a.txt", "one");
			Plan plan = new Plan { ConnectionID = Store.ID };
			plan.Schedule.RecurType = TorbeRo.Base.Schedule.RecurType.Continuously;
			plan.Items.Add(new PlanItem { Path = Path.GetDirectoryName(a) });
			ExecutionStatus result = 0;
			System.Threading.Thread run = new System.Threading.Thread(() => result = new BehindGate(Save(plan)).Run());
			run.Start();
			System.Threading.Thread.Sleep(4000);
			Assert.Single(Directory.GetFiles(Store.Bucket, "*", SearchOption.AllDirectories));
			Write("src/b.txt", "two");
			System.Threading.Thread.Sleep(4000);
			Assert.Equal(2, Directory.GetFiles(Store.Bucket, "*", SearchOption.AllDirectories).Length);
			plan.Stop();
			Assert.True(run.Join(10000));
			Assert.Equal(ExecutionStatus.Interrupted, result);
		}
	}
}
