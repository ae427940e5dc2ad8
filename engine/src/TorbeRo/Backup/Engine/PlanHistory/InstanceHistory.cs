using System.Collections.Generic;

namespace TorbeRo.Backup.Engine.PlanHistory
{
    /// <summary>
    /// The SQL Server backups of one instance, by database.
    /// </summary>
    public class InstanceHistory
    {
        private readonly Dictionary<string, DatabaseHistory> databases = new Dictionary<string, DatabaseHistory>();

        public void Add(string database, DatabaseBackupFile file)
        {
            DatabaseHistory history;
            if (!databases.TryGetValue(database, out history))
            {
                databases[database] = history = new DatabaseHistory();
            }
            history.Add(file);
        }

        /// <summary>
        /// The backups of a database; null when it has none.
        /// </summary>
        public DatabaseHistory Get(string database)
        {
            DatabaseHistory result;
            return databases.TryGetValue(database, out result) ? result : null;
        }
    }
}
