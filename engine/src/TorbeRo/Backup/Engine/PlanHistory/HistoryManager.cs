using System;
using System.Collections.Generic;
using System.Linq;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.PlanHistory.SqliteDatabaseAccessor;
using TorbeRo.Backup.MSSQL;

namespace TorbeRo.Backup.Engine.PlanHistory
{
    /// <summary>
    /// The SQL Server backups of an account, by instance and database, from the history database. An uploaded file
    /// whose stored version is gone (retention, or the storage lost it) is left out.
    /// </summary>
    public class HistoryManager
    {
        /// <summary>
        /// Instance names match case-insensitively, both here and in Get(instance).
        /// </summary>
        private readonly Dictionary<string, InstanceHistory> instances = new Dictionary<string, InstanceHistory>(StringComparer.OrdinalIgnoreCase);

        public static HistoryManager Get(BaseConnection connection, bool uploadedOnly)
        {
            HistoryManager result = new HistoryManager();
            UsageSnapshot usage = new UsageSnapshot(connection);
            foreach (object[] row in BaseDatabaseUtil.Query("SELECT id, instance, database, type, time, length, status, history_path, cloud_file, cloud_file_id " +
                "FROM mssql_backups WHERE account = @p0 ORDER BY time, id", connection.ID.ToString()))
            {
                DatabaseBackupFile file = new DatabaseBackupFile();
                file.Id = Convert.ToInt32(row[0]);
                file.Type = (BackupType)Convert.ToInt32(row[3]);
                // The time column holds ticks and is read as UTC.
                file.Time = new DateTime(Convert.ToInt64(row[4]), DateTimeKind.Utc);
                file.Length = Convert.ToInt64(row[5]);
                file.Status = (MSSQLBackupFileStatus)Convert.ToInt32(row[6]);
                file.HistoryPath = (string)row[7];
                file.CloudFile = (string)row[8];
                file.CloudFileId = (string)row[9];
                TorbeRo.Backup.Engine.PlanHistory.File stored = usage.FindFile(file.HistoryPath);
                // Only uploaded files are checked against the storage snapshot; files in other
                // states are kept even when no stored version exists.
                if (file.Status == MSSQLBackupFileStatus.Uploaded && (stored == null || stored.LastVersion == null))
                {
                    continue;
                }
                InstanceHistory instance;
                if (!result.instances.TryGetValue((string)row[1], out instance))
                {
                    result.instances[(string)row[1]] = instance = new InstanceHistory();
                }
                instance.Add((string)row[2], file);
            }
            return result;
        }

        /// <summary>
        /// The databases of an instance; null when it has no backups.
        /// </summary>
        public InstanceHistory Get(string instance)
        {
            InstanceHistory result;
            // A null instance name throws ArgumentNullException from the dictionary.
            return instances.TryGetValue(instance, out result) ? result : null;
        }
    }
}
