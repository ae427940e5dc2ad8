using System;
using TorbeRo.Backup.Engine.Status;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The upload queue of a file backup plan.
    /// </summary>
    public class FileBackupQueue : BackupFileQueue
    {
        public FileBackupQueue(Guid planId, UsageSnapshot usage, PlanStatus status) : base(planId, usage, status)
        {
        }
    }
}
