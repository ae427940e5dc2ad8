using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Plan.Exchange;
using TorbeRo.Backup.Engine.PlanHistory;

namespace TorbeRo.Backup.Engine.BackupEngine.Exchange
{
    /// <summary>
    /// The retention of an Exchange plan: per database, the versions of its data file and metadata (one each per backup)
    /// that the retention no longer keeps, and the log versions stored before its oldest kept backup.
    /// </summary>
    public class DeleteFilesTask
    {
        private readonly string host;
        private readonly List<Database> databases;
        private readonly IExchangeSettings settings;
        private readonly UsageSnapshot usage;
        private CancelSource canceller;

        public DeleteFilesTask(string host, List<Database> databases, IExchangeSettings settings, UsageSnapshot usage, FileScanner scanner, Mutex planLock)
        {
            this.host = host;
            this.databases = databases;
            this.settings = settings;
            this.usage = usage;
        }

        public void SetCanceller(CancelSource cancelSource) { canceller = cancelSource; }

        /// <summary>
        /// A cancel is checked before each database; databases already handled keep their results,
        /// which are still returned.
        /// </summary>
        public IEnumerable<FileToDelete> GetFilesToDelete()
        {
            List<FileToDelete> result = new List<FileToDelete>();
            foreach (Database database in databases.Where(d => canceller == null || !canceller.IsCanceled))
            {
                // Stays MaxValue when no version is kept or neither file exists, so then every log
                // version of the database is deleted.
                DateTime oldestKept = DateTime.MaxValue;
                string[] paths = { BackupPathBuilder.GetDataFilePath(true, host, database.StorageGroupName, database.Name, System.IO.Path.GetFileName(database.DataFilePath)),
                    BackupPathBuilder.GetMetadataPath(true, host, database.StorageGroupName, database.Name) };
                foreach (TorbeRo.Backup.Engine.PlanHistory.File file in paths.Select(usage.FindFile).Where(f => f != null))
                {
                    for (int i = 0; i < file.Versions.Count; i++)
                    {
                        // The age passed counts back from the last version: with 3 versions, index
                        // 0 gets age 2 and index 2 gets 0.
                        if (BackupRetention.IsKept(file.Versions.Count - 1 - i, file.Versions[i].ModifyDateUTC, settings))
                        {
                            // Keeps the earliest upload date among kept versions of both the data
                            // file and the metadata.
                            oldestKept = oldestKept < file.Versions[i].UploadDateUTC ? oldestKept : file.Versions[i].UploadDateUTC;
                        }
                        else
                        {
                            result.Add(new FileToDelete(file.Versions[i]));
                        }
                    }
                }
                // Logs sit under the storage group, or under the database name when there is none;
                // the trailing "/" stops a sibling folder sharing the prefix from matching.
                string logs = BackupPathBuilder.GetLogFolderPath(true, host, string.IsNullOrEmpty(database.StorageGroupName) ? database.Name : database.StorageGroupName, false) + "/";
                foreach (TorbeRo.Backup.Engine.PlanHistory.File log in usage.GetFiles().Where(f => f.Path.StartsWith(logs, StringComparison.Ordinal)))
                {
                    // Strictly earlier, so a log uploaded at the same instant as the oldest kept
                    // backup stays; versions already listed by DBId are not added twice.
                    result.AddRange(log.Versions.Where(v => v.UploadDateUTC < oldestKept && !result.Any(r => r.Version.DBId == v.DBId)).Select(v => new FileToDelete(v)));
                }
            }
            return result;
        }
    }
}
