using System;
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;

namespace TorbeRo.Backup.Engine.PlanHistory.SqliteDatabaseAccessor
{
    /// <summary>
    /// The history database of the settings folder (SQLite, history.db): the files and versions each
    /// account holds, the run and error records of the plans, and the state of import jobs.
    /// </summary>
    public static class BaseDatabaseUtil
    {
        private static readonly object Sync = new object();

        private const string Schema =
            "CREATE TABLE IF NOT EXISTS files (id INTEGER PRIMARY KEY, account TEXT NOT NULL, path TEXT NOT NULL, deleted INTEGER, UNIQUE(account, path));" +
            "CREATE TABLE IF NOT EXISTS versions (id INTEGER PRIMARY KEY, file_id INTEGER NOT NULL, modified INTEGER NOT NULL, size INTEGER, stored_size INTEGER NOT NULL, " +
            "compressed INTEGER NOT NULL, encrypted INTEGER NOT NULL, key TEXT NOT NULL, uploaded INTEGER NOT NULL);" +
            "CREATE TABLE IF NOT EXISTS runs (id INTEGER PRIMARY KEY, plan TEXT NOT NULL, started INTEGER NOT NULL, mode TEXT, error TEXT, cpu INTEGER, memory INTEGER);" +
            "CREATE TABLE IF NOT EXISTS events (id INTEGER PRIMARY KEY, run INTEGER, plan TEXT NOT NULL, account TEXT, operation INTEGER NOT NULL, message TEXT, " +
            "file TEXT, size INTEGER, time INTEGER NOT NULL, recorded INTEGER NOT NULL);" +
            "CREATE TABLE IF NOT EXISTS import_jobs (job TEXT PRIMARY KEY, status INTEGER NOT NULL);" +
            "CREATE TABLE IF NOT EXISTS mssql_backups (id INTEGER PRIMARY KEY, account TEXT NOT NULL, instance TEXT NOT NULL, database TEXT NOT NULL, type INTEGER NOT NULL, " +
            "time INTEGER NOT NULL, length INTEGER, compressed INTEGER, encrypted INTEGER, status INTEGER NOT NULL, history_path TEXT, cloud_file TEXT, cloud_file_id TEXT);" +
            "CREATE TABLE IF NOT EXISTS backup_data (id INTEGER PRIMARY KEY, account TEXT NOT NULL, kind TEXT NOT NULL, data TEXT NOT NULL, recorded INTEGER NOT NULL);" +
            "CREATE TABLE IF NOT EXISTS vm_sockets (server TEXT PRIMARY KEY COLLATE NOCASE, sockets INTEGER NOT NULL);";

        public static string FileName
        {
            get { return Path.Combine(EngineSettings.DefaultSettingsFolder, "history.db"); }
        }

        /// <summary>
        /// An open connection to the database, its tables made if missing.
        /// </summary>
        public static SqliteConnection Open()
        {
            Directory.CreateDirectory(EngineSettings.DefaultSettingsFolder);
            SqliteConnection connection = new SqliteConnection("Data Source=" + FileName);
            connection.Open();
            using (SqliteCommand command = new SqliteCommand(Schema, connection))
            {
                command.ExecuteNonQuery();
            }
            return connection;
        }

        /// <summary>
        /// Runs a statement with its values as parameters @p0, @p1 …; returns the last inserted row ID.
        /// </summary>
        public static long Execute(string sql, params object[] values)
        {
            lock (Sync)
            {
                using (SqliteConnection connection = Open())
                using (SqliteCommand command = CreateCommand(connection, sql, values))
                {
                    command.ExecuteNonQuery();
                    using (SqliteCommand last = new SqliteCommand("SELECT last_insert_rowid()", connection))
                    {
                        return (long)last.ExecuteScalar();
                    }
                }
            }
        }

        /// <summary>
        /// The rows a query returns, each as its column values.
        /// </summary>
        public static List<object[]> Query(string sql, params object[] values)
        {
            List<object[]> rows = new List<object[]>();
            lock (Sync)
            {
                using (SqliteConnection connection = Open())
                using (SqliteCommand command = CreateCommand(connection, sql, values))
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        for (int i = 0; i < row.Length; i++)
                        {
                            row[i] = row[i] is DBNull ? null : row[i];
                        }
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }

        private static SqliteCommand CreateCommand(SqliteConnection connection, string sql, object[] values)
        {
            SqliteCommand command = new SqliteCommand(sql, connection);
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            }
            return command;
        }

        /// <summary>
        /// Drops the records of files that no longer have a version and compacts the database file,
        /// telling the handler each step.
        /// </summary>
        public static void ShrinkDatabase(EventHandler<CommandEventArgs> progress)
        {
            long before = System.IO.File.Exists(FileName) ? new FileInfo(FileName).Length : 0;
            Report(progress, string.Format("Shrinking the history database {0} ({1} bytes)", FileName, before));
            Execute("DELETE FROM files WHERE NOT EXISTS (SELECT 1 FROM versions WHERE versions.file_id = files.id)");
            Execute("VACUUM");
            Report(progress, string.Format("The history database is shrunk: {0} bytes", new FileInfo(FileName).Length));
        }

        private static void Report(EventHandler<CommandEventArgs> progress, string message)
        {
            if (progress != null)
            {
                progress(null, new CommandEventArgs(message));
            }
        }

        /// <summary>
        /// Records the state of an import job.
        /// </summary>
        public static void SaveImportStatus(string jobId, ImportStatus status)
        {
            Execute("INSERT OR REPLACE INTO import_jobs (job, status) VALUES (@p0, @p1)", jobId, (int)status);
        }

        /// <summary>
        /// The recorded state of an import job; ImportedDataToDevice for a job not recorded yet.
        /// </summary>
        public static ImportStatus GetImportStatus(string jobId)
        {
            List<object[]> rows = Query("SELECT status FROM import_jobs WHERE job = @p0", jobId);
            return rows.Count == 0 ? ImportStatus.ImportedDataToDevice : (ImportStatus)Convert.ToInt32(rows[0][0]);
        }

        /// <summary>
        /// Forgets an import job.
        /// </summary>
        public static void DeleteImportStatus(string jobId)
        {
            Execute("DELETE FROM import_jobs WHERE job = @p0", jobId);
        }

        /// <summary>
        /// Records a new import job (its data not on the device yet).
        /// </summary>
        public static void SaveImportSettings(TorbeRo.Backup.Engine.Plan.ImportSettings settings)
        {
            SaveImportStatus(settings.JobID, ImportStatus.ImportedDataToDevice);
        }
    
        /// <summary>
        /// Records the CPU sockets of a VMware server (the VM plan wizard's licence count).
        /// </summary>
        public static void UpdateSocketCount(string server, int sockets)
        {
            Execute("INSERT OR REPLACE INTO vm_sockets (server, sockets) VALUES (@p0, @p1)", server, sockets);
        }

        public static int GetSocketCount(string server)
        {
            List<object[]> rows = Query("SELECT sockets FROM vm_sockets WHERE server = @p0", server);
            return rows.Count == 0 ? 0 : Convert.ToInt32(rows[0][0]);
        }
}
}
