using System.IO;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Status;
using Xunit;

namespace TorbeRo.Tests.Runner
{
	/// <summary>
	/// The restore engine Main runs for a RestorePlan (a plan that runs without a licence).
	/// </summary>
	public class RestoreTests : RunnerFixture
	{
		[Fact]
		public void RestoreBringsFilesBackAndRestartFailedRepeatsOnlyTheFailedOnes()
		{
			string a = Write("src/a.txt", "one");
			string b = Write("src/b.txt", "two");
			Plan backup = new Plan { ConnectionID = Store.ID, UseCompression = true };
			backup.Items.Add(new PlanItem { Path = Path.GetDirectoryName(a) });
			Assert.Equal(ExecutionStatus.Success, new FileBackupTests.BehindGate(Save(backup)).Run());

			// To a folder, with one stored object damaged: that file fails.
			string stored = Directory.GetFiles(Directory.GetDirectories(Store.Bucket, "b.txt", SearchOption.AllDirectories)[0])[0];
			string good = Path.Combine(Folder, "good");
			File.Copy(stored, good);
			File.WriteAllText(stored, "damaged");
			string destination = Path.Combine(Folder, "restored");
			string target = destination + Path.GetDirectoryName(a);
			RestorePlan plan = new RestorePlan { ConnectionID = Store.ID, Destination = destination };
			plan.Items.Add(new PlanItem { Path = Path.GetDirectoryName(a) });
			Save(plan);
			using (RestoreTask task = new RestoreTask(plan))
			{
				Assert.False(task.Run2());
			}
			Assert.Equal("one", File.ReadAllText(Path.Combine(target, "a.txt")));
			Assert.False(File.Exists(Path.Combine(target, "b.txt")));
			Assert.Equal(1, PlanStatus.Load(plan.ID).FailedFileCount);

			// Restart-failed: only b.txt comes back.
			File.Copy(good, stored, true);
			File.Delete(Path.Combine(target, "a.txt"));
			using (RestoreTask task = new RestoreTask(plan))
			{
				task.SetFinalized(true);
				Assert.True(task.Run2());
			}
			Assert.Equal("two", File.ReadAllText(Path.Combine(target, "b.txt")));
			Assert.False(File.Exists(Path.Combine(target, "a.txt")));

			// To their first place.
			File.Delete(a);
			plan.RestoreToOriginalLocation = true;
			using (RestoreTask task = new RestoreTask(Save(plan)))
			{
				Assert.True(task.Run2());
			}
			Assert.Equal("one", File.ReadAllText(a));
		}
	}
}
