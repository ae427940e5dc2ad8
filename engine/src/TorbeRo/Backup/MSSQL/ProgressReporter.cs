using System;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Status;

namespace TorbeRo.Backup.MSSQL
{
    /// <summary>
    /// The upload queue of a SQL Server backup plan.
    /// </summary>
    public class ProgressReporter : BackupFileQueue
    {
        public ProgressReporter(Guid planId, UsageSnapshot usage, PlanStatus status) : base(planId, usage, status)
        {
        }
    }
}
