using System;
using System.IO;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;

namespace TorbeRo.Tests.Runner
{
	/// <summary>
	/// A settings folder of its own, a folder account ("store") and a network account (bucket "cloud"
	/// in the cloud store stand-in); helpers for source files.
	/// </summary>
	public abstract class RunnerFixture : IDisposable
	{
		protected readonly string Folder = Path.Combine(Path.GetTempPath(), "runner-" + Guid.NewGuid());
		protected readonly FileSystemConnection Store;
		protected readonly S3Connection Cloud;

		protected RunnerFixture()
		{
			EngineSettings.DefaultSettingsFolder = Folder;
			Store = new FileSystemConnection { DisplayName = "Local", Bucket = Path.Combine(Folder, "store") };
			Store.Path = Store.Bucket;
			Cloud = new S3Connection { DisplayName = "Cloud", Bucket = "cloud" };
			EngineSettings.Instance.Accounts.Add(Store);
			EngineSettings.Instance.Accounts.Add(Cloud);
			EngineSettings.Save();
			TorbeRo.Stubs.StandInSettings.UseSettingsFolder(Folder);
			TorbeRo.Stubs.CloudStore.CreateBucket(Cloud.Bucket);
		}

		public void Dispose()
		{
			TempFolder.Delete(Folder);
		}

		protected string Write(string relative, string text)
		{
			string path = Path.Combine(Folder, relative);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, text);
			return path;
		}

		protected T Save<T>(T plan) where T : BasePlan
		{
			plan.Name = typeof(T).Name;
			PlanStore.Save(plan);
			return plan;
		}
	}
}
