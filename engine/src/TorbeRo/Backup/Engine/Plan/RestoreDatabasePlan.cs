using System;
using System.Collections.Generic;

namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// Restores databases into a SQL Server instance (DestinationInstanceName; else each database's own instance).
    /// </summary>
    public class RestoreDatabasePlan : BaseRestorePlan, IRestoreDatabasePlan, DatabaseSelector
    {
        public List<RestoreDatabase> Databases { get; set; } = new List<RestoreDatabase>();
        public string DestinationInstanceName { get; set; }
        public bool WindowsAuthentication { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool Overwrite { get; set; }
        public string DataPath { get; set; }
        public string LogPath { get; set; }
        public string FileMask { get; set; }
        public bool CloseConnection { get; set; }

        public List<RestoreDatabase> GetDatabases() { return Databases; }

        /// <summary>
        /// The selection is the whole Databases list. All getters return that same list object, and
        /// SetSelectedDatabases replaces it by reference, so setting null makes every getter return
        /// null.
        /// </summary>
        public List<RestoreDatabase> GetSelectedDatabases() { return Databases; }
        public void SetSelectedDatabases(List<RestoreDatabase> databases) { Databases = databases; }
        public List<RestoreDatabase> GetDatasourcesSet() { return GetSelectedDatabases(); }
    }
}
