using System;
using System.Collections.Generic;
using System.Linq;
using TorbeRo.Backup.Engine.Cloud;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.PlanHistory;
using TorbeRo.Backup.Engine.PlanHistory.SqliteDatabaseAccessor;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The history of one account in the history database: its files and their stored versions.
    /// </summary>
    public class UsageSnapshot : AccountManager
    {
        private const string VersionColumns = "v.id, f.path, v.modified, v.size, v.stored_size, v.compressed, v.encrypted, v.key, v.uploaded";

        public UsageSnapshot(BaseConnection connection)
        {
            Connection = connection;
            Storage = new StorageAccess(connection);
        }

        public BaseConnection Connection { get; private set; }

        public StorageAccess Storage { get; private set; }

        private string Account
        {
            get { return Connection.ID.ToString(); }
        }

        /// <summary>
        /// The file with its versions; null when the account holds no such path.
        /// </summary>
        public TorbeRo.Backup.Engine.PlanHistory.File FindFile(string historyPath)
        {
            return GetFiles("AND f.path = @p1", historyPath).FirstOrDefault();
        }

        public List<TorbeRo.Backup.Engine.PlanHistory.File> GetFiles()
        {
            return GetFiles(string.Empty, null);
        }

        /// <summary>
        /// The files below the folder, with their versions, in the order of their paths.
        /// </summary>
        public List<TorbeRo.Backup.Engine.PlanHistory.File> GetFilesUnder(string folder)
        {
            return GetFiles("AND substr(f.path, 1, length(@p1)) = @p1", folder + "/");
        }

        private List<TorbeRo.Backup.Engine.PlanHistory.File> GetFiles(string condition, string path)
        {
            Dictionary<long, TorbeRo.Backup.Engine.PlanHistory.File> files = new Dictionary<long, TorbeRo.Backup.Engine.PlanHistory.File>();
            List<TorbeRo.Backup.Engine.PlanHistory.File> result = new List<TorbeRo.Backup.Engine.PlanHistory.File>();
            foreach (object[] row in BaseDatabaseUtil.Query("SELECT f.id, f.path, f.deleted FROM files f WHERE f.account = @p0 " + condition + " ORDER BY f.path", Account, path))
            {
                TorbeRo.Backup.Engine.PlanHistory.File file = new TorbeRo.Backup.Engine.PlanHistory.File();
                file.Id = Convert.ToInt64(row[0]);
                file.AccountID = Connection.ID;
                file.Path = (string)row[1];
                file.DeletedUtc = row[2] == null ? (DateTime?)null : new DateTime(Convert.ToInt64(row[2]), DateTimeKind.Utc);
                files[file.Id] = file;
                result.Add(file);
            }
            foreach (object[] row in BaseDatabaseUtil.Query("SELECT v.file_id, " + VersionColumns + " FROM versions v JOIN files f ON f.id = v.file_id WHERE f.account = @p0 " + condition + " ORDER BY v.modified, v.id", Account, path))
            {
                TorbeRo.Backup.Engine.PlanHistory.File file;
                if (files.TryGetValue(Convert.ToInt64(row[0]), out file))
                {
                    file.Versions.Add(ReadVersion(row, 1));
                }
            }
            return result;
        }

        private FileVersion ReadVersion(object[] row, int i)
        {
            FileVersion version = new FileVersion();
            version.DBId = Convert.ToInt64(row[i]);
            version.AccountID = Connection.ID;
            version.HistoryPath = (string)row[i + 1];
            version.ModifyDateUTC = new DateTime(Convert.ToInt64(row[i + 2]), DateTimeKind.Utc);
            version.OriginalSize = row[i + 3] == null ? (long?)null : Convert.ToInt64(row[i + 3]);
            version.CompressedSize = Convert.ToInt64(row[i + 4]);
            version.IsCompressed = Convert.ToInt64(row[i + 5]) != 0;
            version.IsEncrypted = Convert.ToInt64(row[i + 6]) != 0;
            version.Key = (string)row[i + 7];
            version.UploadDateUTC = new DateTime(Convert.ToInt64(row[i + 8]), DateTimeKind.Utc);
            return version;
        }

        /// <summary>
        /// Records a stored version of the path (the file comes back from deletion).
        /// </summary>
        public void AddVersion(string historyPath, DateTime modifiedUtc, long? size, long storedSize, bool compressed, bool encrypted, string key)
        {
            BaseDatabaseUtil.Execute("INSERT OR IGNORE INTO files (account, path) VALUES (@p0, @p1)", Account, historyPath);
            BaseDatabaseUtil.Execute("UPDATE files SET deleted = NULL WHERE account = @p0 AND path = @p1", Account, historyPath);
            BaseDatabaseUtil.Execute("INSERT INTO versions (file_id, modified, size, stored_size, compressed, encrypted, key, uploaded) " +
                "SELECT id, @p2, @p3, @p4, @p5, @p6, @p7, @p8 FROM files WHERE account = @p0 AND path = @p1",
                Account, historyPath, modifiedUtc.Ticks, size, storedSize, compressed ? 1 : 0, encrypted ? 1 : 0, key, DateTime.UtcNow.Ticks);
        }

        public void RemoveVersion(FileVersion version)
        {
            BaseDatabaseUtil.Execute("DELETE FROM versions WHERE id = @p0", version.DBId);
        }

        /// <summary>
        /// Marks the file as deleted at its source now (or as present again).
        /// </summary>
        public void MarkDeleted(TorbeRo.Backup.Engine.PlanHistory.File file, bool deleted)
        {
            if (deleted && file.DeletedUtc != null)
            {
                return;
            }
            file.DeletedUtc = deleted ? DateTime.UtcNow : (DateTime?)null;
            BaseDatabaseUtil.Execute("UPDATE files SET deleted = @p1 WHERE id = @p0", file.Id, file.DeletedUtc == null ? (object)null : file.DeletedUtc.Value.Ticks);
        }

        /// <summary>
        /// Bytes this account stores.
        /// </summary>
        public long GetStoredSize()
        {
            return GetStoredSize(new[] { Connection });
        }

        /// <summary>
        /// Bytes the given accounts store.
        /// </summary>
        public long GetStoredSize(IEnumerable<BaseConnection> accounts)
        {
            long total = 0;
            foreach (BaseConnection account in accounts)
            {
                object[] row = BaseDatabaseUtil.Query("SELECT SUM(v.stored_size) FROM versions v JOIN files f ON f.id = v.file_id WHERE f.account = @p0", account.ID.ToString())[0];
                total += row[0] == null ? 0 : Convert.ToInt64(row[0]);
            }
            return total;
        }

        /// <summary>
        /// Makes the history agree with what the storage holds: versions found only in the storage are
        /// added, versions whose object is gone are dropped.
        /// </summary>
        public void Synchronize()
        {
            HashSet<string> known = new HashSet<string>();
            foreach (TorbeRo.Backup.Engine.PlanHistory.File file in GetFiles())
            {
                foreach (FileVersion version in file.Versions)
                {
                    known.Add(version.Key);
                }
            }
            HashSet<string> stored = new HashSet<string>(Storage.List());
            foreach (string key in stored)
            {
                string path;
                DateTime modified;
                bool compressed;
                bool encrypted;
                if (!known.Contains(key) && StoredObjectFormat.TryParseKey(key, out path, out modified, out compressed, out encrypted))
                {
                    AddVersion(path, modified, null, 0, compressed, encrypted, key);
                }
            }
            foreach (TorbeRo.Backup.Engine.PlanHistory.File file in GetFiles())
            {
                foreach (FileVersion version in file.Versions)
                {
                    if (!stored.Contains(version.Key))
                    {
                        RemoveVersion(version);
                    }
                }
            }
        }

        // SQL Server backup files and the descriptions of database backups (PostgreSQL, Exchange).

        /// <summary>
        /// Records a SQL Server backup file of the account; gives its ID.
        /// </summary>
        public int Add(string instance, string database, TorbeRo.Backup.Engine.Plan.BackupType type, DateTime time, long length, bool compressed, bool encrypted,
            string historyPath, TorbeRo.Backup.MSSQL.MSSQLBackupFileStatus status)
        {
            return (int)BaseDatabaseUtil.Execute("INSERT INTO mssql_backups (account, instance, database, type, time, length, compressed, encrypted, status, history_path) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)", Account, instance, database, (int)type, time.Ticks, length, compressed ? 1 : 0, encrypted ? 1 : 0, (int)status, historyPath);
        }

        /// <summary>
        /// Sets the status of a SQL Server backup file; the other values are kept where null (or 0).
        /// </summary>
        public void UpdateStatus(int id, TorbeRo.Backup.MSSQL.MSSQLBackupFileStatus status, string historyPath, string cloudFile, string cloudFileId, long length)
        {
            BaseDatabaseUtil.Execute("UPDATE mssql_backups SET status = @p1, history_path = COALESCE(@p2, history_path), cloud_file = COALESCE(@p3, cloud_file), " +
                "cloud_file_id = COALESCE(@p4, cloud_file_id), length = CASE WHEN @p5 > 0 THEN @p5 ELSE length END WHERE id = @p0", id, (int)status, historyPath, cloudFile, cloudFileId, length);
        }

        /// <summary>
        /// Records the description (index) of a database backup the account now holds.
        /// </summary>
        public void AddBackupData(object data)
        {
            System.IO.StringWriter text = new System.IO.StringWriter();
            new System.Xml.Serialization.XmlSerializer(data.GetType()).Serialize(text, data);
            BaseDatabaseUtil.Execute("INSERT INTO backup_data (account, kind, data, recorded) VALUES (@p0, @p1, @p2, @p3)", Account, data.GetType().Name, text.ToString(), DateTime.UtcNow.Ticks);
        }

        /// <summary>
        /// Marks an Exchange backup's description as one whose metadata is (or is not) stored.
        /// </summary>
        public void UpdateBackupData(TorbeRo.Backup.Engine.BackupEngine.Exchange.ExchangeBackupData data, bool metadataIsBackedUp)
        {
            data.MetadataIsBackedUp = metadataIsBackedUp;
        }
    }
}
