using System;
using System.Collections.Generic;
using System.Linq;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.MSSQL;

namespace TorbeRo.Backup.Engine.PlanHistory
{
    /// <summary>
    /// The backups of one database, as backup sets (oldest first): each full backup with the differential and log backups
    /// made after it.
    /// </summary>
    public class DatabaseHistory
    {
        public List<DatabaseBackupSet> Backups { get; } = new List<DatabaseBackupSet>();

        /// <summary>
        /// Adds the next file (in time order): a full backup opens a new set; a file with no full backup before it opens one too.
        /// </summary>
        public void Add(DatabaseBackupFile file)
        {
            if (file.Type == BackupType.Full || Backups.Count == 0)
            {
                Backups.Add(new DatabaseBackupSet(file.Time));
            }
            file.Backup = Backups[Backups.Count - 1];
            file.Backup.Files.Add(file);
        }

        /// <summary>
        /// The uploaded files that restore the database as at the point in time (MinValue: the latest): the last full backup
        /// by then, its last differential by then, and the log backups after that; empty when there is no full backup.
        /// </summary>
        public List<DatabaseBackupFile> GetRestoreChain(DateTime pointInTime)
        {
            DateTime utc = pointInTime == DateTime.MinValue ? DateTime.MaxValue : pointInTime.Kind == DateTimeKind.Local ? pointInTime.ToUniversalTime() : pointInTime;
            List<DatabaseBackupFile> chain = new List<DatabaseBackupFile>();
            DatabaseBackupSet set = Backups.LastOrDefault(b => b.Time <= utc && b.Files[0].Type == BackupType.Full && b.Files[0].Status == MSSQLBackupFileStatus.Uploaded);
            if (set == null)
            {
                return chain;
            }
            List<DatabaseBackupFile> files = set.Files.Where(f => f.Time <= utc && f.Status == MSSQLBackupFileStatus.Uploaded).ToList();
            chain.Add(files[0]);
            DatabaseBackupFile diff = files.LastOrDefault(f => f.Type == BackupType.Diff);
            if (diff != null)
            {
                chain.Add(diff);
            }
            chain.AddRange(files.Skip(files.IndexOf(chain[chain.Count - 1]) + 1).Where(f => f.Type == BackupType.Tlog));
            return chain;
        }
    }

    /// <summary>
    /// A full backup and the backups made on it.
    /// </summary>
    public class DatabaseBackupSet
    {
        public DatabaseBackupSet(DateTime time)
        {
            Time = time;
        }

        public DateTime Time { get; private set; }

        public List<DatabaseBackupFile> Files { get; } = new List<DatabaseBackupFile>();

        public List<DatabaseBackupFile> GetFiles() { return Files; }
    }

    /// <summary>
    /// A backup file of a database, as the history database records it.
    /// </summary>
    public class DatabaseBackupFile
    {
        public int Id { get; set; }
        public BackupType Type { get; set; }
        public DateTime Time { get; set; }
        public long Length { get; set; }
        public MSSQLBackupFileStatus Status { get; set; }
        public string HistoryPath { get; set; }
        public string CloudFile { get; set; }
        public string CloudFileId { get; set; }
        public DatabaseBackupSet Backup { get; set; }
    }
}
