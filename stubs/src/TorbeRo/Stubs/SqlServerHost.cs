// Stand-in for SQL Server instances on this machine: a folder tree under SqlServer/ in StandInSettings.DataFolder.
// An instance is a folder with instance.xml (name, version, product, compression support, Windows login allowed,
// SQL logins); a database is a folder under its databases/ with database.xml (system flag, recovery model, state,
// backup bases) and its files in data/ and log/ (or in the folders a restore moved them to).
using System;
using System.Collections.Generic;
using System.IO;

namespace TorbeRo.Stubs
{
    public static class SqlServerHost
    {
        internal static string InstanceFolder(string instance)
        {
            return Path.Combine(StandInSettings.Folder("SqlServer"), StandInSettings.SafeName((instance ?? string.Empty).ToUpperInvariant()));
        }

        internal static string DatabaseFolder(string instance, string database)
        {
            return Path.Combine(InstanceFolder(instance), "databases", StandInSettings.SafeName(database));
        }

        internal static SqlInstanceData LoadInstance(string instance)
        {
            return StandInSettings.Load<SqlInstanceData>(Path.Combine(InstanceFolder(instance), "instance.xml"));
        }

        internal static SqlDatabaseData LoadDatabase(string instance, string database)
        {
            return StandInSettings.Load<SqlDatabaseData>(Path.Combine(DatabaseFolder(instance, database), "database.xml"));
        }

        internal static void SaveDatabase(string instance, SqlDatabaseData database)
        {
            StandInSettings.Save(Path.Combine(DatabaseFolder(instance, database.Name), "database.xml"), database);
        }

        public static void CreateInstance(string instance, Version version, string productName, bool supportsCompression, bool allowWindowsLogin)
        {
            SqlInstanceData data = LoadInstance(instance) ?? new SqlInstanceData();
            data.Name = instance;
            data.Version = version.ToString();
            data.ProductName = productName;
            data.SupportsCompression = supportsCompression;
            data.AllowWindowsLogin = allowWindowsLogin;
            StandInSettings.Save(Path.Combine(InstanceFolder(instance), "instance.xml"), data);
        }

        public static void AddLogin(string instance, string login, string password)
        {
            SqlInstanceData data = LoadInstance(instance);
            data.Logins.RemoveAll(l => string.Equals(l.Name, login, StringComparison.OrdinalIgnoreCase));
            data.Logins.Add(new SqlLogin { Name = login, Password = password });
            StandInSettings.Save(Path.Combine(InstanceFolder(instance), "instance.xml"), data);
        }

        public static List<string> ListInstances()
        {
            List<string> instances = new List<string>();
            foreach (string folder in Directory.GetDirectories(StandInSettings.Folder("SqlServer")))
            {
                SqlInstanceData data = StandInSettings.Load<SqlInstanceData>(Path.Combine(folder, "instance.xml"));
                if (data != null)
                {
                    instances.Add(data.Name);
                }
            }
            instances.Sort(StringComparer.OrdinalIgnoreCase);
            return instances;
        }

        /// <summary>Creates a database (recovery model FULL, SIMPLE or BULK_LOGGED) and gives its data folder, into which
        /// its files may be written; its log folder is "log" beside it.</summary>
        public static string CreateDatabase(string instance, string database, bool isSystem, string recoveryModel)
        {
            if (LoadInstance(instance) == null)
            {
                throw new InvalidOperationException(string.Format("There is no SQL Server instance '{0}'.", instance));
            }
            SqlDatabaseData data = new SqlDatabaseData();
            data.Name = database;
            data.IsSystem = isSystem;
            data.RecoveryModel = recoveryModel;
            data.State = SqlDatabaseData.Online;
            data.DataFolder = Path.Combine(DatabaseFolder(instance, database), "data");
            data.LogFolder = Path.Combine(DatabaseFolder(instance, database), "log");
            Directory.CreateDirectory(data.DataFolder);
            Directory.CreateDirectory(data.LogFolder);
            SaveDatabase(instance, data);
            return data.DataFolder;
        }

        /// <summary>Sets a database's state (ONLINE, OFFLINE, RESTORING, ...); only an ONLINE one can be backed up.</summary>
        public static void SetDatabaseState(string instance, string database, string state)
        {
            SqlDatabaseData data = LoadDatabase(instance, database);
            data.State = state;
            SaveDatabase(instance, data);
        }
    }

    public class SqlInstanceData
    {
        public string Name;
        public string Version;
        public string ProductName;
        public bool SupportsCompression;
        public bool AllowWindowsLogin;
        public List<SqlLogin> Logins = new List<SqlLogin>();
    }

    public class SqlLogin
    {
        public string Name;
        public string Password;
    }

    public class SqlDatabaseData
    {
        public const string Online = "ONLINE";

        public string Name;
        public bool IsSystem;
        public string RecoveryModel;
        public string State;
        public string DataFolder;
        public string LogFolder;
        /// <summary>The last full backup (not copy-only) and the files as it saw them: the base of a differential.</summary>
        public string FullBackupId;
        public List<SqlFileState> DifferentialBase;
        /// <summary>The files as the last log backup (or the first full backup) saw them: the base of a log backup.</summary>
        public List<SqlFileState> LogBase;
        public bool LogChainStarted;
    }

    public class SqlFileState
    {
        /// <summary>"data/..." or "log/..." with "/".</summary>
        public string Name;
        public string Hash;
    }

    /// <summary>The header of a backup file (backup.xml in the zip).</summary>
    public class SqlBackupHeader
    {
        public string Instance;
        public string Database;
        /// <summary>Full, Differential or Log.</summary>
        public string Type;
        public string BackupId;
        /// <summary>For a differential: the full backup it builds on.</summary>
        public string BaseBackupId;
        public DateTime Time;
        public bool CopyOnly;
        /// <summary>Every file of the database at backup time; those that changed since the base are in the zip.</summary>
        public List<SqlFileState> Files = new List<SqlFileState>();
    }
}
