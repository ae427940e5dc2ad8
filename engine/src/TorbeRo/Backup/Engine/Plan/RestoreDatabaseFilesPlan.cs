using System;
using System.Collections.Generic;

namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// Restores the backup files of databases into a folder (a folder of its own for each database when asked).
    /// </summary>
    public class RestoreDatabaseFilesPlan : BaseRestorePlan, IRestoreDatabasePlan, DatabaseSelector
    {
        public List<RestoreDatabase> Databases { get; set; } = new List<RestoreDatabase>();
        public string Destination { get; set; }
        public bool CreateFolderForEachDatabase { get; set; }
        public string FileNameTemplate { get; set; }

        public List<RestoreDatabase> GetSelectedDatabases() { return Databases; }
        public void SetSelectedDatabases(List<RestoreDatabase> databases) { Databases = databases; }
        public List<RestoreDatabase> GetDatasourcesSet() { return GetSelectedDatabases(); }
    }
}
