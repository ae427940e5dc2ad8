using System;
using System.Collections.Generic;

namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// A restore of SQL Server backups: the databases, at the point in time (MinValue: the latest).
    /// </summary>
    public interface IRestoreDatabasePlan
    {
        List<RestoreDatabase> Databases { get; }
        DateTime PointInTime { get; }
    }
}
