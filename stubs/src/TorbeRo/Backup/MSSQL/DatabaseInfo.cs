// Stand-in for the SQL Server client's database of an instance (a database folder of TorbeRo.Stubs.SqlServerHost):
// its name and system flag, and its backup into a backup file (a zip of backup.xml and the database files that the
// backup type takes: all for a full backup, those changed since the last full one for a differential, those changed
// since the last log backup for a log backup).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Xml.Serialization;
using TorbeRo.Backup.MSSQL.Exceptions;
using TorbeRo.Stubs;

namespace TorbeRo.Backup.MSSQL
{
    public class DatabaseInfo
    {
        internal const string Full = "Full";
        internal const string Differential = "Differential";
        internal const string Log = "Log";
        internal const string HeaderName = "backup.xml";

        private readonly string m_instance;

        internal DatabaseInfo(string instance, string name, bool isSystem)
        {
            m_instance = instance;
            Name = name;
            IsSystem = isSystem;
        }

        public string Name { get; private set; }
        public bool IsSystem { get; private set; }

        /// <summary>
        /// Backs the database up into file. The type is read by its name: Full (also Increment, a plain scheduled
        /// run), Diff or Differential, Tlog or TransactionLog or Log. A copy-only backup leaves the bases of later
        /// backups as they were. The cancel token is not read: the copy is local and short.
        /// </summary>
        public void BackupDatabase(Enum type, string file, bool compress, bool verify, bool copyOnly, object cancel)
        {
            string kind = KindOf(type);
            SqlDatabaseData data = SqlServerHost.LoadDatabase(m_instance, Name);
            if (data == null)
            {
                throw new InvalidOperationException(string.Format("Database '{0}' does not exist.", Name));
            }
            if (data.State != SqlDatabaseData.Online)
            {
                throw new InvalidDatabaseStateException(string.Format("Database '{0}' cannot be backed up: its state is {1}.", Name, data.State));
            }
            if (kind == Log && string.Equals(data.RecoveryModel, "SIMPLE", StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidRecoveryModelException(string.Format("The log of database '{0}' cannot be backed up: its recovery model is SIMPLE.", Name));
            }
            List<SqlFileState> bases = kind == Full ? null : kind == Differential ? data.DifferentialBase : data.LogBase;
            if (kind == Differential ? data.FullBackupId == null : kind == Log && !data.LogChainStarted)
            {
                throw new InvalidOperationException(string.Format("Cannot perform a {0} backup of database '{1}': there is no current database backup.", kind.ToLowerInvariant(), Name));
            }

            SqlBackupHeader header = new SqlBackupHeader();
            header.Instance = m_instance;
            header.Database = Name;
            header.Type = kind;
            header.BackupId = Guid.NewGuid().ToString();
            header.BaseBackupId = kind == Differential ? data.FullBackupId : null;
            header.Time = DateTime.UtcNow;
            header.CopyOnly = copyOnly;
            Dictionary<string, string> files = new Dictionary<string, string>();
            AddFiles(data.DataFolder, "data/", header, files);
            AddFiles(data.LogFolder, "log/", header, files);

            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            using (FileStream stream = File.Create(file))
            using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create))
            {
                using (Stream entry = zip.CreateEntry(HeaderName).Open())
                {
                    new XmlSerializer(typeof(SqlBackupHeader)).Serialize(entry, header);
                }
                foreach (SqlFileState state in header.Files)
                {
                    if (bases == null || !bases.Exists(b => b.Name == state.Name && b.Hash == state.Hash))
                    {
                        zip.CreateEntryFromFile(files[state.Name], state.Name, compress ? CompressionLevel.Optimal : CompressionLevel.NoCompression);
                    }
                }
            }
            if (verify)
            {
                Verify(file, header);
            }
            if (!copyOnly)
            {
                if (kind == Full)
                {
                    data.FullBackupId = header.BackupId;
                    data.DifferentialBase = header.Files;
                }
                if (kind == Log || (kind == Full && !data.LogChainStarted))
                {
                    data.LogBase = header.Files;
                    data.LogChainStarted = true;
                }
                SqlServerHost.SaveDatabase(m_instance, data);
            }
        }

        private static string KindOf(Enum type)
        {
            switch (type.ToString().ToLowerInvariant())
            {
                case "full":
                case "increment":
                    return Full;
                case "diff":
                case "differential":
                    return Differential;
                case "tlog":
                case "transactionlog":
                case "log":
                    return Log;
                default:
                    throw new ArgumentOutOfRangeException("type", type, "Not a SQL Server backup type.");
            }
        }

        private static void AddFiles(string folder, string prefix, SqlBackupHeader header, Dictionary<string, string> files)
        {
            if (!Directory.Exists(folder))
            {
                return;
            }
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            foreach (string path in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
            {
                string name = prefix + path.Substring(root.Length).Replace(Path.DirectorySeparatorChar, '/');
                header.Files.Add(new SqlFileState { Name = name, Hash = StandInSettings.HashFile(path) });
                files[name] = path;
            }
        }

        /// <summary>Reads the backup file back: its header and every file in it must match what was written.</summary>
        private static void Verify(string file, SqlBackupHeader written)
        {
            using (ZipArchive zip = ZipFile.OpenRead(file))
            {
                SqlBackupHeader header = ReadHeader(zip);
                if (header.BackupId != written.BackupId)
                {
                    throw new InvalidDataException(string.Format("The backup file '{0}' does not hold the backup just written.", file));
                }
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    if (entry.FullName == HeaderName)
                    {
                        continue;
                    }
                    string hash;
                    using (Stream content = entry.Open())
                    using (System.Security.Cryptography.SHA1 sha = System.Security.Cryptography.SHA1.Create())
                    {
                        hash = BitConverter.ToString(sha.ComputeHash(content)).Replace("-", string.Empty);
                    }
                    if (!header.Files.Exists(f => f.Name == entry.FullName && f.Hash == hash))
                    {
                        throw new InvalidDataException(string.Format("The backup file '{0}' is damaged: '{1}' does not verify.", file, entry.FullName));
                    }
                }
            }
        }

        internal static SqlBackupHeader ReadHeader(ZipArchive zip)
        {
            ZipArchiveEntry entry = zip.GetEntry(HeaderName);
            if (entry == null)
            {
                throw new InvalidDataException("The file is not a SQL Server backup.");
            }
            using (Stream stream = entry.Open())
            {
                return (SqlBackupHeader)new XmlSerializer(typeof(SqlBackupHeader)).Deserialize(stream);
            }
        }

        internal static void ClearFolder(string folder)
        {
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
            Directory.CreateDirectory(folder);
        }
    }
}
