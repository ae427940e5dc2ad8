using System;
using TorbeRo.Backup.Engine.Status;

namespace TorbeRo.Backup.Engine.LocalCache
{
    /// <summary>
    /// The upload queue of an Exchange run: tells its completed handlers when the queued uploads have all run.
    /// </summary>
    public class BackupSession : BackupFileQueue
    {
        private EventHandler completed;

        public BackupSession(Guid planId, UsageSnapshot usage, PlanStatus status) : base(planId, usage, status)
        {
        }

        public void AddCompletedHandler(EventHandler handler) { completed += handler; }

        public void RemoveCompletedHandler(EventHandler handler) { completed -= handler; }

        protected override void Waited()
        {
            if (completed != null)
            {
                completed(this, EventArgs.Empty);
            }
        }
    }
}
