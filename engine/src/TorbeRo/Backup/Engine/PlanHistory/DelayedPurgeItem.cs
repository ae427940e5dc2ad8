using System;

namespace TorbeRo.Backup.Engine.PlanHistory
{
    /// <summary>
    /// A file deleted at its source whose versions retention keeps for the plan's delay.
    /// </summary>
    public class DelayedPurgeItem
    {
        private readonly string path;
        private readonly DateTime deletedUtc;

        public DelayedPurgeItem(string path, DateTime deletedUtc)
        {
            this.path = path;
            this.deletedUtc = deletedUtc;
        }

        /// <summary>
        /// When the source was found deleted.
        /// </summary>
        public DateTime GetDeletedTime()
        {
            return deletedUtc.ToLocalTime();
        }

        /// <summary>
        /// Whole days left before the versions go, with the given delay in days.
        /// </summary>
        public int GetDaysLeft(int retentionDelay)
        {
            return (int)Math.Ceiling((deletedUtc.AddDays(retentionDelay) - DateTime.UtcNow).TotalDays);
        }

        public string GetPath()
        {
            return path;
        }
    }
}
