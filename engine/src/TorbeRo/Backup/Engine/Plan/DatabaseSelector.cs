using System.Collections.Generic;

namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// A restore plan of SQL Server databases: the databases the restore wizard picked.
    /// </summary>
    public interface DatabaseSelector
    {
        List<RestoreDatabase> GetSelectedDatabases();
        void SetSelectedDatabases(List<RestoreDatabase> databases);
    }
}
