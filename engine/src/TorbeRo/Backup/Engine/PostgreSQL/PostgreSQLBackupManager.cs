using System;
using System.Collections.Generic;
using System.IO;
using TorbeRo.Backup.Engine.Cloud;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.PlanHistory;
using TorbeRo.Backup.Engine.Utils;

namespace TorbeRo.Backup.Engine.PostgreSQL
{
    /// <summary>
    /// The PostgreSQL backups an account holds: each version of the index is one backup.
    /// </summary>
    public class PostgreSQLBackupManager
    {
        private readonly UsageSnapshot history;

        private PostgreSQLBackupManager(UsageSnapshot history)
        {
            this.history = history;
        }

        public static PostgreSQLBackupManager Create(BaseConnection catalog, UsageSnapshot planHistory)
        {
            return new PostgreSQLBackupManager(planHistory);
        }

        /// <summary>
        /// The index versions, oldest first.
        /// </summary>
        public List<FileVersion> GetIndexVersions()
        {
            TorbeRo.Backup.Engine.PlanHistory.File index = history.FindFile(CloudLocationProvider.GetCopyTarget(true, CloudLocationProvider.GetIndexPrefix()));
            return index == null ? new List<FileVersion>() : index.Versions;
        }

        /// <summary>
        /// The backup of the point in time (the last one made by then; the latest for MinValue); null when there is none.
        /// </summary>
        public PostgreSQLBackupData GetPostgreSQLBackupFiles(DateTime pointInTime)
        {
            DateTime utc = pointInTime.Kind == DateTimeKind.Local ? pointInTime.ToUniversalTime() : pointInTime;
            FileVersion found = GetIndexVersions().FindLast(v => pointInTime == DateTime.MinValue || v.ModifyDateUTC <= utc);
            return found == null ? null : Read(found);
        }

        public PostgreSQLBackupData Read(FileVersion index)
        {
            string packed = Path.GetTempFileName();
            string plain = Path.GetTempFileName();
            try
            {
                history.Storage.Get(index.Key, packed);
                StoredObjectFormat.Unpack(packed, plain, index.IsCompressed, index.IsEncrypted, null);
                return ObjectSerializer<PostgreSQLBackupData>.FromFile(plain);
            }
            finally
            {
                System.IO.File.Delete(packed);
                System.IO.File.Delete(plain);
            }
        }
    }
}
