// Stand-in for the SQL Server client's connection to an instance (the instance folders of TorbeRo.Stubs.SqlServerHost):
// log in, read the versions, list the databases, restore a database from its backup files.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using TorbeRo.Stubs;

namespace TorbeRo.Backup.MSSQL
{
    public class ServerConnection
    {
        private readonly string m_instance;

        public ServerConnection(string instance)
        {
            m_instance = instance;
        }

        public bool IsWindowsAuthentication { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }

        /// <summary>Logs in: throws when there is no such instance or the login is refused.</summary>
        public void Connect()
        {
            Instance();
        }

        private SqlInstanceData Instance()
        {
            SqlInstanceData data = SqlServerHost.LoadInstance(m_instance);
            if (data == null)
            {
                throw new InvalidOperationException(string.Format("A network-related or instance-specific error occurred: the server '{0}' was not found.", m_instance));
            }
            bool allowed = IsWindowsAuthentication
                ? data.AllowWindowsLogin
                : data.Logins.Exists(l => string.Equals(l.Name, Login, StringComparison.OrdinalIgnoreCase) && l.Password == Password);
            if (!allowed)
            {
                throw new UnauthorizedAccessException(string.Format("Login failed for user '{0}'.", IsWindowsAuthentication ? Environment.UserName : Login));
            }
            return data;
        }

        public Version GetInstanceVersion()
        {
            return new Version(Instance().Version);
        }

        public string GetSqlServerVersion()
        {
            return Instance().ProductName;
        }

        public bool SupportsCompression
        {
            get { return Instance().SupportsCompression; }
        }

        public List<DatabaseInfo> GetDatabases()
        {
            Instance();
            List<DatabaseInfo> databases = new List<DatabaseInfo>();
            string folder = Path.Combine(SqlServerHost.InstanceFolder(m_instance), "databases");
            if (Directory.Exists(folder))
            {
                foreach (string database in Directory.GetDirectories(folder))
                {
                    SqlDatabaseData data = StandInSettings.Load<SqlDatabaseData>(Path.Combine(database, "database.xml"));
                    if (data != null)
                    {
                        databases.Add(new DatabaseInfo(m_instance, data.Name, data.IsSystem));
                    }
                }
            }
            databases.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
            return databases;
        }

        /// <summary>
        /// Restores a database from its backup files in order: a full backup, then any differential of it and log
        /// backups. An existing database is replaced only with overwrite. The data files go to dataPath and the log
        /// files to logPath when given, else to the database's own folders.
        /// </summary>
        public void RestoreDatabase(string database, IList<string> backupFiles, bool overwrite, string dataPath, string logPath)
        {
            Instance();
            SqlDatabaseData existing = SqlServerHost.LoadDatabase(m_instance, database);
            if (existing != null && !overwrite)
            {
                throw new InvalidOperationException(string.Format("The database '{0}' already exists; restore it with overwrite.", database));
            }
            string staging = Path.Combine(Path.GetTempPath(), "TorbeRo.SqlRestore." + Guid.NewGuid().ToString("N"));
            try
            {
                SqlBackupHeader full = null;
                SqlBackupHeader last = null;
                foreach (string file in backupFiles)
                {
                    using (ZipArchive zip = ZipFile.OpenRead(file))
                    {
                        SqlBackupHeader header = DatabaseInfo.ReadHeader(zip);
                        if (full == null && header.Type != DatabaseInfo.Full)
                        {
                            throw new InvalidOperationException(string.Format("The restore of '{0}' must begin with a full backup, not '{1}'.", database, file));
                        }
                        if (header.Type == DatabaseInfo.Full)
                        {
                            full = header;
                            if (Directory.Exists(staging))
                            {
                                Directory.Delete(staging, true);
                            }
                        }
                        else if (header.Type == DatabaseInfo.Differential && header.BaseBackupId != full.BackupId)
                        {
                            throw new InvalidOperationException(string.Format("The differential backup '{0}' does not belong to the full backup restored before it.", file));
                        }
                        Directory.CreateDirectory(staging);
                        HashSet<string> keep = new HashSet<string>();
                        foreach (SqlFileState state in header.Files)
                        {
                            keep.Add(state.Name);
                        }
                        foreach (string present in Directory.GetFiles(staging, "*", SearchOption.AllDirectories))
                        {
                            if (!keep.Contains(present.Substring(staging.Length + 1).Replace(Path.DirectorySeparatorChar, '/')))
                            {
                                File.Delete(present);
                            }
                        }
                        foreach (ZipArchiveEntry entry in zip.Entries)
                        {
                            if (entry.FullName != DatabaseInfo.HeaderName)
                            {
                                string target = Path.Combine(staging, entry.FullName.Replace('/', Path.DirectorySeparatorChar));
                                Directory.CreateDirectory(Path.GetDirectoryName(target));
                                entry.ExtractToFile(target, true);
                            }
                        }
                        last = header;
                    }
                }
                if (full == null)
                {
                    throw new InvalidOperationException(string.Format("No backup of '{0}' was given.", database));
                }
                string folder = SqlServerHost.DatabaseFolder(m_instance, database);
                SqlDatabaseData data = new SqlDatabaseData();
                data.Name = database;
                data.IsSystem = existing != null && existing.IsSystem;
                data.RecoveryModel = existing != null ? existing.RecoveryModel : "FULL";
                data.State = SqlDatabaseData.Online;
                data.DataFolder = string.IsNullOrEmpty(dataPath) ? Path.Combine(folder, "data") : dataPath;
                data.LogFolder = string.IsNullOrEmpty(logPath) ? Path.Combine(folder, "log") : logPath;
                if (existing != null)
                {
                    DatabaseInfo.ClearFolder(existing.DataFolder);
                    DatabaseInfo.ClearFolder(existing.LogFolder);
                }
                DatabaseInfo.ClearFolder(data.DataFolder);
                DatabaseInfo.ClearFolder(data.LogFolder);
                if (Directory.Exists(Path.Combine(staging, "data")))
                {
                    StandInSettings.CopyFolder(Path.Combine(staging, "data"), data.DataFolder);
                }
                if (Directory.Exists(Path.Combine(staging, "log")))
                {
                    StandInSettings.CopyFolder(Path.Combine(staging, "log"), data.LogFolder);
                }
                data.FullBackupId = full.BackupId;
                data.DifferentialBase = full.Files;
                data.LogBase = last.Files;
                data.LogChainStarted = true;
                SqlServerHost.SaveDatabase(m_instance, data);
            }
            finally
            {
                if (Directory.Exists(staging))
                {
                    Directory.Delete(staging, true);
                }
            }
        }
    }
}
