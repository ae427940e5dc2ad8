using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Status;
using Xunit;

namespace TorbeRo.Tests.Runner
{
	/// <summary>
	/// The file backup engine Main runs for a Plan, driven from behind Run2's licence check.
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
		public void RetentionKeepsThePlansNumberOfVersions()
		{
			string a = Write("src/a.txt", "one");
			Plan plan = new Plan { ConnectionID = Store.ID, RetentionUseDefaultSettings = false, RetentionNumberOfVersions = 1 };
			plan.Items.Add(new PlanItem { Path = Path.GetDirectoryName(a) });
			Assert.Equal(ExecutionStatus.Success, new BehindGate(Save(plan)).Run());
			File.WriteAllText(a, "one, changed");
			Assert.Equal(ExecutionStatus.Success, new BehindGate(plan).Run());
			File.WriteAllText(a, "one, changed again");
			Assert.Equal(ExecutionStatus.Success, new BehindGate(plan).Run());
			Assert.Equal("one, changed again", File.ReadAllText(Directory.GetFiles(Store.Bucket, "*", SearchOption.AllDirectories).Single()));
		}

		[Fact]
		public void RetentionKeepsTheFullVersionThatTheKeptDifferentialVersionIsBuiltOn()
		{
			byte[] data = new byte[4 * 4096];
			string a = Write("src/a.bin", string.Empty);
			File.WriteAllBytes(a, data);
			Plan plan = new Plan { ConnectionID = Store.ID, UseDifferentialUpload = true, RetentionUseDefaultSettings = false, RetentionNumberOfVersions = 1 };
			plan.Items.Add(new PlanItem { Path = Path.GetDirectoryName(a) });
			Assert.Equal(ExecutionStatus.Success, new BehindGate(Save(plan)).Run());
			data[4096]++;
			File.WriteAllBytes(a, data);
			Assert.Equal(ExecutionStatus.Success, new BehindGate(plan).Run());

			Assert.Equal(2, Directory.GetFiles(Store.Bucket, "*", SearchOption.AllDirectories).Length);
			RestorePlan restore = new RestorePlan { ConnectionID = Store.ID, Destination = Path.Combine(Folder, "restored") };
			restore.Items.Add(new PlanItem { Path = a });
			using (RestoreTask task = new RestoreTask(Save(restore)))
			{
				Assert.True(task.Run2());
			}
			Assert.Equal(data, File.ReadAllBytes(Path.Combine(Folder, "restored") + a));
		}

		[Fact]
		public void APlanOnTheDefaultsLosesVersionsOlderThanTheDefaultAgeTheLastOneToo()
		{
			EngineSettings.Instance.DefaultRetentionTime = System.TimeSpan.FromDays(7);
			EngineSettings.Instance.DefaultRetentionDeleteLastVersion = true;
			EngineSettings.Save();
			File.SetLastWriteTimeUtc(Write("src/old.txt", "old"), System.DateTime.UtcNow.AddDays(-30));
			string recent = Write("src/recent.txt", "recent");
			Plan plan = new Plan { ConnectionID = Store.ID };
			plan.Items.Add(new PlanItem { Path = Path.GetDirectoryName(recent) });
			Assert.Equal(ExecutionStatus.Success, new BehindGate(Save(plan)).Run());
			Assert.Equal("recent", File.ReadAllText(Directory.GetFiles(Store.Bucket, "*", SearchOption.AllDirectories).Single()));
		}

		[Fact]
		public void TheFoldersThePlanSkipsAreNotBackedUp()
		{
			string photo = Write("photos/a.jpg", "photo");
			Write("photos/temp/skip.tmp", "temporary");
			Plan plan = new Plan { ConnectionID = Store.ID, ExcludeFodlerList = { "temp" } };
			plan.Items.Add(new PlanItem { Path = Path.GetDirectoryName(photo) });
			Assert.Equal(ExecutionStatus.Success, new BehindGate(Save(plan)).Run());
			Assert.Equal("photo", File.ReadAllText(Directory.GetFiles(Store.Bucket, "*", SearchOption.AllDirectories).Single()));
		}

		[Fact]
		public void ABlockLevelRunStoresTheChangedPagesThatRestoreRebuildsAndTheFullScheduleAFullVersion()
		{
			byte[] data = new byte[16 * 4096];
			new System.Random(1).NextBytes(data);
			string a = Write("src/a.bin", string.Empty);
			File.WriteAllBytes(a, data);
			Plan plan = new Plan { ConnectionID = Store.ID, UseDifferentialUpload = true };
			plan.Items.Add(new PlanItem { Path = Path.GetDirectoryName(a) });
			Assert.Equal(ExecutionStatus.Success, new BehindGate(Save(plan)).Run());

			data[3 * 4096 + 1]++;
			data[11 * 4096]++;
			File.WriteAllBytes(a, data.Concat(new byte[300]).ToArray());
			Assert.Equal(ExecutionStatus.Success, new BehindGate(plan).Run());
			string differential = Directory.GetFiles(Store.Bucket, "*.diff", SearchOption.AllDirectories).Single();
			Assert.InRange(new FileInfo(differential).Length, 2 * 4096 + 300, 3 * 4096);
			Assert.Equal(new FileInfo(differential).Length, PlanStatus.Load(plan.ID).UploadedFileSize);
			Assert.Equal(new uint[] { 3, 11, 16 }, Store.PlanHistory.GetVersions(a, uint.MaxValue, 0, int.MaxValue).Keys.OrderBy(p => p));

			RestorePlan restore = new RestorePlan { ConnectionID = Store.ID, Destination = Path.Combine(Folder, "restored") };
			restore.Items.Add(new PlanItem { Path = a });
			using (RestoreTask task = new RestoreTask(Save(restore)))
			{
				Assert.True(task.Run2());
			}
			Assert.Equal(File.ReadAllBytes(a), File.ReadAllBytes(Path.Combine(Folder, "restored") + a));

			plan.ForceFullSchedule = new TorbeRo.Base.Schedule.ScheduleSettings { Enabled = true, RecurType = TorbeRo.Base.Schedule.RecurType.Once, OnceDate = System.DateTime.Now };
			File.AppendAllText(a, "more");
			Assert.Equal(ExecutionStatus.Success, new BehindGate(Save(plan)).Run());
			Assert.Single(Directory.GetFiles(Store.Bucket, "*.diff", SearchOption.AllDirectories));
			Assert.Equal(2, Directory.GetFiles(Store.Bucket, "*", SearchOption.AllDirectories).Count(f => new FileInfo(f).Length >= data.Length));
			Assert.Empty(Store.PlanHistory.GetVersions(a, uint.MaxValue, 0, int.MaxValue));
		}

		[Fact]
		public async Task NotificationMailWithTheReportLinkReachesTheMailServer()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			Task<string> mail = Task.Run(() => Receive(listener));
			EngineSettings.Instance.NotificationSettings.UseSMTPServer = true;
			EngineSettings.Instance.NotificationSettings.Server = "127.0.0.1";
			EngineSettings.Instance.NotificationSettings.Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			EngineSettings.Instance.NotificationSettings.Email = "me@localhost";
			EngineSettings.Instance.NotificationSettings.EmailFrom = "backup@localhost";
			EngineSettings.Instance.NotificationSettings.SMTPRequiresAuthentication = true;
			EngineSettings.Instance.NotificationSettings.SMTPUser = "mailer";
			EngineSettings.Instance.NotificationSettings.SMTPPassword = "secret";
			Plan plan = new Plan { ConnectionID = Store.ID };
			plan.Items.Add(new PlanItem { Path = Path.GetDirectoryName(Write("src/a.txt", "one")) });
			plan.Notification.SendNotification = true;
			plan.Notification.GenerateReport = true;
			try
			{
				Assert.Equal(ExecutionStatus.Success, new BehindGate(Save(plan)).Run());
				Assert.Same(mail, await Task.WhenAny(mail, Task.Delay(10000)));
			}
			finally
			{
				listener.Stop();
			}
			string text = await mail;
			Assert.Contains("MAIL FROM:<backup@localhost>", text);
			Assert.Contains(System.Convert.ToBase64String(Encoding.ASCII.GetBytes("mailer")), text);
			Assert.Contains("Plan: Plan", text);
			string report = Regex.Match(text, @"file://\S+").Value;
			using (StreamReader reader = new StreamReader(new GZipStream(File.OpenRead(new System.Uri(report).LocalPath), CompressionMode.Decompress)))
			{
				Assert.Contains("a.txt", reader.ReadToEnd());
			}
		}

		/// <summary>
		/// One SMTP session on the listener, which offers a login; returns the commands and the mail's text.
		/// </summary>
		private static string Receive(TcpListener listener)
		{
			using (TcpClient client = listener.AcceptTcpClient())
			using (StreamReader reader = new StreamReader(client.GetStream()))
			using (StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
			{
				client.ReceiveTimeout = 10000;
				StringBuilder data = new StringBuilder();
				writer.WriteLine("220 localhost");
				for (string line = reader.ReadLine(); line != null && !line.StartsWith("QUIT"); line = reader.ReadLine())
				{
					data.AppendLine(line);
					if (line.StartsWith("EHLO"))
					{
						writer.WriteLine("250-localhost");
						writer.WriteLine("250 AUTH LOGIN");
						continue;
					}
					if (line == "AUTH LOGIN")
					{
						writer.WriteLine("334 VXNlcm5hbWU6");
						data.AppendLine(reader.ReadLine());
						writer.WriteLine("334 UGFzc3dvcmQ6");
						reader.ReadLine();
						writer.WriteLine("235 ok");
						continue;
					}
					if (line == "DATA")
					{
						writer.WriteLine("354 go on");
						for (line = reader.ReadLine(); line != "."; line = reader.ReadLine())
						{
							data.AppendLine(line);
						}
					}
					writer.WriteLine("250 ok");
				}
				writer.WriteLine("221 bye");
				return data.ToString();
			}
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
			try
			{
				Assert.Equal(1, Stored(1));
				Write("src/b.txt", "two");
				Assert.Equal(2, Stored(2));
			}
			finally
			{
				plan.Stop();
				Assert.True(run.Join(10000));
			}
			Assert.Equal(ExecutionStatus.Interrupted, result);
		}

		/// <summary>
		/// The number of files in the store once it holds count of them, or after a minute.
		/// </summary>
		private int Stored(int count)
		{
			for (int i = 0; i < 600 && (!Directory.Exists(Store.Bucket) || Directory.GetFiles(Store.Bucket, "*", SearchOption.AllDirectories).Length < count); i++)
			{
				System.Threading.Thread.Sleep(100);
			}
			return Directory.GetFiles(Store.Bucket, "*", SearchOption.AllDirectories).Length;
		}
	}
}
