using System.IO;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Status;
using Xunit;

namespace TorbeRo.Tests.Runner
{
	/// <summary>
	/// The copy engine Main runs for a BaseGarneVioPlan, driven from behind Run2's licence check.
	/// </summary>
	public class CopyPlanTests : RunnerFixture
	{
		internal class BehindGate : CloudRestoreEngine
		{
			public BehindGate(BaseGarneVioPlan plan) : base(plan)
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
				OnFinished();
				GetStatus().SaveAlways();
				statusTimer.Dispose();
				Dispose();
				return GetStatus().Mode;
			}
		}

		[Fact]
		public void CloudToLocalCopiesTheCloudBackupOnce()
		{
			string a = Write("src/a.txt", "one");
			Plan backup = new Plan { ConnectionID = Cloud.ID };
			backup.Items.Add(new PlanItem { Path = Path.GetDirectoryName(a) });
			Assert.Equal(ExecutionStatus.Success, new FileBackupTests.BehindGate(Save(backup)).Run());

			BaseGarneVioPlan copy = Save(new BaseGarneVioPlan { ConnectionID = Store.ID, SourceConnectionID = Cloud.ID });
			Assert.Equal(ExecutionStatus.Success, new BehindGate(copy).Run());
			Assert.Equal(1, PlanStatus.Load(copy.ID).UploadedFileCount);
			Assert.NotEmpty(Directory.GetFiles(Store.Bucket, "*", SearchOption.AllDirectories));

			Assert.Equal(ExecutionStatus.Success, new BehindGate(copy).Run());
			Assert.Equal(0, PlanStatus.Load(copy.ID).UploadedFileCount);
		}

		[Fact]
		public void CopySkipsOnlyFoldersBelowTheDataNotNamesAboveIt()
		{
			Plan backup = new Plan { ConnectionID = Cloud.ID };
			backup.Items.Add(new PlanItem { Path = Path.GetDirectoryName(Write("src/a.txt", "one")) });
			Write("src/sub/b.txt", "two");
			Assert.Equal(ExecutionStatus.Success, new FileBackupTests.BehindGate(Save(backup)).Run());

			BaseGarneVioPlan copy = Save(new BaseGarneVioPlan { ConnectionID = Store.ID, SourceConnectionID = Cloud.ID, ExcludeFodlerList = { Path.GetFileName(Folder), "sub" } });
			Assert.Equal(ExecutionStatus.Success, new BehindGate(copy).Run());
			Assert.Equal(1, PlanStatus.Load(copy.ID).UploadedFileCount);
		}
	}
}
