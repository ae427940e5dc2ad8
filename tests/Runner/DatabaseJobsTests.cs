using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using File = System.IO.File;
using System.Linq;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.BackupEngine.Exchange;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Plan.Exchange;
using TorbeRo.Backup.Engine.PlanHistory;
using TorbeRo.Backup.Engine.PostgreSQL;
using TorbeRo.Backup.Engine.Status;
using TorbeRo.Backup.Engine.Utils;
using TorbeRo.Backup.MSSQL;
using TorbeRo.Stubs;
using Xunit;

namespace TorbeRo.Tests.Runner
{
	/// <summary>
	/// SQL Server, PostgreSQL and Exchange backups (their plans need a licence: the engines are driven from behind Run2's
	/// licence check) and the SQL Server restore (a restore runs without one: Run2 as Main calls it); then the naming, retention and restore-chain rules.
	/// </summary>
	public class DatabaseJobsTests : RunnerFixture
	{
		internal class Sql : SqlServerBackupTask
		{
			public Sql(BackupDatabasePlan plan, BackupType type) : base(plan) { CurrentBackupType = type; }
			public CopyStatus Run() { Initialize(); Execute(); GetStatus().UpdateTotalCounters(); SaveFinalStatus(); statusTimer.Dispose(); Dispose(); return GetStatus(); }
		}

		internal class Postgre : PostgreSQLBackupTask
		{
			public Postgre(BackupPostgreSQLPlan plan) : base(plan) { }
			public CopyStatus Run() { Initialize(); Execute(); ((PlanRunner)this).GetStatus().UpdateTotalCounters(); SaveFinalStatus(); statusTimer.Dispose(); Dispose(); return ((PlanRunner)this).GetStatus(); }
		}

		internal class Exchange : ExchangeBackupEngine
		{
			public Exchange(BackupExchangePlan plan) : base(plan) { }
			public CopyStatus Run() { Initialize(); Execute(); GetStatus().UpdateTotalCounters(); SaveFinalStatus(); statusTimer.Dispose(); Dispose(); return GetStatus(); }
		}

		/// <summary>
		/// A later run's snapshot in the same process; a finished run's saved status must stay as the run ended it.
		/// </summary>
		private void AnotherRunsSnapshot()
		{
			ErrorHolder.GetInstance().AddUploadRequest(new HashSet<string> { ErrorHolder.GetVolumeName(Folder) }, new List<IVssComponent>(), CopyMode.None, null);
			ErrorHolder.GetInstance().Release();
		}

		private BackupDatabasePlan BackUpTwoDatabases()
		{
			SqlServerHost.CreateInstance("SQL1", new Version(15, 0), "SQL Server", false, true);
			foreach (string name in new[] { "db1", "db2" })
			{
				File.WriteAllText(Path.Combine(SqlServerHost.CreateDatabase("SQL1", name, false, "FULL"), name + ".mdf"), name + " v1");
			}
			BackupDatabasePlan plan = Save(new BackupDatabasePlan { ConnectionID = Store.ID, InstanceName = "SQL1", WindowsAuthentication = true,
				DatabaseSelectionType = DatabaseSelectionType.Specific, Databases = { "db1", "db2", "nodb" } });
			int version = 1;
			foreach (BackupType type in new[] { BackupType.Full, BackupType.Diff, BackupType.Tlog })
			{
				CopyStatus status = new Sql(plan, type).Run();
				Assert.Equal(ExecutionStatus.Completed, status.Mode);
				Assert.Contains("not found", status.Error.Message);
				version++;
				foreach (string name in new[] { "db1", "db2" })
				{
					File.WriteAllText(Path.Combine(Folder, "StandIns/SqlServer/SQL1/databases", name, "data", name + ".mdf"), name + " v" + version);
				}
			}
			return plan;
		}

		[Fact]
		public void SqlServerFullDiffAndLogBackupsAreUploadedWithHistory()
		{
			BackUpTwoDatabases();
			InstanceHistory history = HistoryManager.Get(Store, true).Get("SQL1");
			foreach (string name in new[] { "db1", "db2" })
			{
				List<DatabaseBackupFile> files = history.Get(name).Backups.Single().Files;
				Assert.Equal(new[] { BackupType.Full, BackupType.Diff, BackupType.Tlog }, files.Select(f => f.Type).ToArray());
				Assert.All(files, f => Assert.Equal(MSSQLBackupFileStatus.Uploaded, f.Status));
			}
			Assert.Equal(6, Directory.GetFiles(Path.Combine(Store.Bucket, DatabaseBackupEntry.RootFolder), "*", SearchOption.AllDirectories).Length);
			Assert.Null(history.Get("nodb"));
		}

		[Fact]
		public void ALogBackupOfASimpleRecoveryDatabaseIsReportedAsARecoveryModelError()
		{
			SqlServerHost.CreateInstance("SQL1", new Version(15, 0), "SQL Server", false, true);
			File.WriteAllText(Path.Combine(SqlServerHost.CreateDatabase("SQL1", "db1", false, "SIMPLE"), "db1.mdf"), "db1 v1");
			BackupDatabasePlan plan = Save(new BackupDatabasePlan { ConnectionID = Store.ID, InstanceName = "SQL1", WindowsAuthentication = true,
				DatabaseSelectionType = DatabaseSelectionType.Specific, Databases = { "db1" } });
			Assert.Equal(ExecutionStatus.Success, new Sql(plan, BackupType.Full).Run().Mode);
			CopyStatus status = new Sql(plan, BackupType.Tlog).Run();
			Assert.Equal(ExecutionStatus.Completed, status.Mode);
			Assert.Equal(string.Format(LogMessages.Messages.InvalidRecoveryModel(), 1), status.Error.Message);
		}

		[Fact]
		public void SqlServerRestoreBringsADatabaseBackAndItsFilesIntoAFolder()
		{
			BackUpTwoDatabases();
			string data = Path.Combine(Folder, "StandIns/SqlServer/SQL1/databases/db1/data/db1.mdf");
			File.WriteAllText(data, "lost");
			RestoreDatabasePlan restore = Save(new RestoreDatabasePlan { ConnectionID = Store.ID, WindowsAuthentication = true, Overwrite = true });
			restore.Databases.Add(new TorbeRo.Backup.Engine.Plan.RestoreDatabase { DatabaseName = "db1", InstanceName = "SQL1" });
			Assert.True(new RestoreDatabase(restore).Run2());
			Assert.Equal("db1 v3", File.ReadAllText(data));

			RestoreDatabaseFilesPlan files = Save(new RestoreDatabaseFilesPlan { ConnectionID = Store.ID, Destination = Path.Combine(Folder, "out"), CreateFolderForEachDatabase = true });
			files.Databases.Add(new TorbeRo.Backup.Engine.Plan.RestoreDatabase { DatabaseName = "db2", InstanceName = "SQL1" });
			Assert.True(new RestoreDatabase(files).Run2());
			Assert.Equal(3, Directory.GetFiles(Path.Combine(Folder, "out", "db2")).Length);
		}

		[Fact]
		public void PostgreSqlDataDirectoryIsUploadedWithItsIndexThroughALink()
		{
			Write("pg/data/PG_VERSION", "12");
			Write("pg/wal/000001", "wal");
			Process.Start("ln", "-s " + Path.Combine(Folder, "pg/wal") + " " + Path.Combine(Folder, "pg/data/pg_wal")).WaitForExit();
			BackupPostgreSQLPlan plan = Save(new BackupPostgreSQLPlan { ConnectionID = Store.ID, DataDirectory = Path.Combine(Folder, "pg/data") });

			Assert.Equal(ExecutionStatus.Success, new Postgre(plan).Run().Mode);
			PostgreSQLBackupData index = PostgreSQLBackupManager.Create(Store, new UsageSnapshot(Store)).GetPostgreSQLBackupFiles(DateTime.MinValue);
			Assert.Equal(new[] { "PostgreSQL/PG_VERSION", "PostgreSQL/pg_wal/000001" }, index.Files.Select(f => f.HistoryPath).OrderBy(p => p, StringComparer.Ordinal));

			AnotherRunsSnapshot();
			Assert.Equal(ExecutionStatus.Success, PlanStatus.Load(plan.ID).Mode);
		}

		[Fact]
		public void ExchangeDatabasesFilesLogsAndMetadataAreUploaded()
		{
			BackupExchangePlan plan = new BackupExchangePlan { ConnectionID = Store.ID };
			foreach (string name in new[] { "db1", "db2" })
			{
				Write("exch/" + name + "/logs/E00.log", "log");
				Write("exch/" + name + "/logs/E00.chk", "chk");
				plan.Databases.Add(new Database { Name = name, DataFilePath = Write("exch/" + name + "/" + name + ".edb", "data"), LogFolderPath = Path.Combine(Folder, "exch", name, "logs") });
			}
			Save(plan);

			Assert.Equal(ExecutionStatus.Success, new Exchange(plan).Run().Mode);
			UsageSnapshot usage = new UsageSnapshot(Store);
			foreach (string name in new[] { "db1", "db2" })
			{
				Assert.NotNull(usage.FindFile(BackupPathBuilder.GetDataFilePath(true, HostInfo.GetHostName(), null, name, name + ".edb")));
				Assert.NotNull(usage.FindFile(BackupPathBuilder.GetMetadataPath(true, HostInfo.GetHostName(), null, name)));
				Assert.NotNull(usage.FindFile(BackupPathBuilder.GetLogFolderPath(true, HostInfo.GetHostName(), name, false) + "/E00.chk"));
			}
			Assert.Equal(new[] { "db1", "db2" }, VssHost.GetCompletedComponents("Microsoft Exchange Writer").Select(c => c.Name).ToArray());
			AnotherRunsSnapshot();
			Assert.Equal(ExecutionStatus.Success, PlanStatus.Load(plan.ID).Mode);
		}

		[Fact]
		public void BackupFileNamesDifferByTypeAndAreSafeFileNames()
		{
			DateTime time = new DateTime(2024, 5, 6, 7, 8, 9);
			Assert.Equal("a_b_Full_20240506070809.bak", BackupFileNamer.GetFileName("a/b", BackupType.Increment, time));
			Assert.NotEqual(BackupFileNamer.GetFileName("db", BackupType.Diff, time), BackupFileNamer.GetFileName("db", BackupType.Tlog, time));
		}

		[Fact]
		public void RetentionDropsWholeOldSetsButKeepsTheNewest()
		{
			BackUpTwoDatabases();
			BackupDatabasePlan plan = Save(new BackupDatabasePlan { ConnectionID = Store.ID, InstanceName = "SQL1", WindowsAuthentication = true,
				DatabaseSelectionType = DatabaseSelectionType.Specific, Databases = { "db1" }, RetentionUseDefaultSettings = false, RetentionNumberOfVersions = 1 });
			// The run reads the history before its own backup: the set it makes counts from the next run on. Backup files
			// are named to the second.
			for (int run = 0; run < 2; run++)
			{
				System.Threading.Thread.Sleep(1100);
				new Sql(plan, BackupType.Full).Run();
			}
			List<DatabaseBackupSet> sets = HistoryManager.Get(Store, true).Get("SQL1").Get("db1").Backups;
			Assert.Equal(new[] { 1, 1 }, sets.Select(b => b.Files.Count).ToArray());
			Assert.Equal(3, HistoryManager.Get(Store, true).Get("SQL1").Get("db2").Backups.Single().Files.Count);

			List<FileToDelete> found = new List<FileToDelete>();
			CleanupPlanner planner = new CleanupPlanner(new BackupDatabasePlan { RetentionUseDefaultSettings = false, RetentionTime = TimeSpan.FromTicks(1) }, Store);
			planner.FileFound += (s, e) => found.Add(e.Item);
			planner.AddDatabase(HistoryManager.Get(Store, true).Get("SQL1").Get("db2"));
			Assert.Empty(found);
		}

		[Fact]
		public void RestoreChainIsTheLastFullItsLastDiffAndTheLogsAfterIt()
		{
			DatabaseHistory history = new DatabaseHistory();
			DateTime t = new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			BackupType[] types = { BackupType.Full, BackupType.Tlog, BackupType.Diff, BackupType.Tlog, BackupType.Full, BackupType.Diff };
			for (int i = 0; i < types.Length; i++)
			{
				history.Add(new DatabaseBackupFile { Id = i, Type = types[i], Time = t.AddHours(i), Status = MSSQLBackupFileStatus.Uploaded });
			}
			Assert.Equal(new[] { 0, 2, 3 }, history.GetRestoreChain(t.AddHours(3.5)).Select(f => f.Id).ToArray());
			Assert.Equal(new[] { 4, 5 }, history.GetRestoreChain(DateTime.MinValue).Select(f => f.Id).ToArray());
		}

		[Fact]
		public void ASqlServerPlanOnTheDefaultsLosesTheSetsTheDefaultsDrop()
		{
			BackupDatabasePlan plan = BackUpTwoDatabases();
			EngineSettings.Instance.DefaultRetentionNumberOfVersions = 1;
			EngineSettings.Save();
			for (int run = 0; run < 2; run++)
			{
				System.Threading.Thread.Sleep(1100);
				new Sql(plan, BackupType.Full).Run();
			}
			Assert.Equal(new[] { 1, 1 }, HistoryManager.Get(Store, true).Get("SQL1").Get("db1").Backups.Select(b => b.Files.Count).ToArray());
			Assert.Equal(4, Directory.GetFiles(Path.Combine(Store.Bucket, DatabaseBackupEntry.RootFolder), "*", SearchOption.AllDirectories).Length);
		}

		[Fact]
		public void ASecondExchangeRunStoresTheDataFilesChangedPagesThatRestoreRebuilds()
		{
			byte[] data = new byte[16 * 4096];
			new Random(1).NextBytes(data);
			string edb = Write("exch/mail.edb", string.Empty);
			File.WriteAllBytes(edb, data);
			BackupExchangePlan plan = new BackupExchangePlan { ConnectionID = Store.ID };
			plan.Databases.Add(new Database { Name = "mail", DataFilePath = edb, LogFolderPath = Path.GetDirectoryName(Write("exch/logs/E00.log", "log")) });
			Assert.Equal(ExecutionStatus.Success, new Exchange(Save(plan)).Run().Mode);
			data[5 * 4096]++;
			File.WriteAllBytes(edb, data);
			System.Threading.Thread.Sleep(1100);
			Assert.Equal(ExecutionStatus.Success, new Exchange(plan).Run().Mode);

			var last = new UsageSnapshot(Store).FindFile(BackupPathBuilder.GetDataFilePath(true, HostInfo.GetHostName(), null, "mail", "mail.edb")).LastVersion;
			Assert.True(TorbeRo.Backup.Engine.Cloud.StoredObjectFormat.IsDifferential(last.Key));
			Assert.InRange(last.CompressedSize, 4096, 2 * 4096);
			RestorePlan restore = new RestorePlan { ConnectionID = Store.ID, Destination = Path.Combine(Folder, "restored") };
			restore.Items.Add(new PlanItem { Path = HistoryPathHelper.GetLocalPathFromHistory(BackupPathBuilder.RootFolder) });
			using (RestoreTask task = new RestoreTask(Save(restore)))
			{
				Assert.True(task.Run2());
			}
			Assert.Equal(data, File.ReadAllBytes(Directory.GetFiles(Path.Combine(Folder, "restored"), "mail.edb", SearchOption.AllDirectories).Single()));
		}

		[Fact]
		public void APostgreSqlDifferentialPastTheSizeConditionGivesAFullVersion()
		{
			byte[] data = new byte[16 * 4096];
			string file = Write("pg/data/base/1", string.Empty);
			BackupPostgreSQLPlan plan = Save(new BackupPostgreSQLPlan { ConnectionID = Store.ID, DataDirectory = Path.Combine(Folder, "pg/data"), ForceFullDiffSizeCondition = 50 });
			foreach (int changed in new[] { 0, 2, 9 })
			{
				for (int page = 0; page < changed; page++)
				{
					data[page * 4096]++;
				}
				File.WriteAllBytes(file, data);
				plan.ForceFullApplyDiffSizeCondition = changed > 2;
				Assert.Equal(ExecutionStatus.Success, new Postgre(plan).Run().Mode);
			}
			Assert.Equal(new[] { false, true, false }, new UsageSnapshot(Store).FindFile("PostgreSQL/base/1").Versions.Select(v => TorbeRo.Backup.Engine.Cloud.StoredObjectFormat.IsDifferential(v.Key)));
			PostgreSQLBackupManager indexes = PostgreSQLBackupManager.Create(Store, new UsageSnapshot(Store));
			Assert.All(indexes.GetIndexVersions(), index => Assert.Single(indexes.Read(index).Files));
		}
	}
}
