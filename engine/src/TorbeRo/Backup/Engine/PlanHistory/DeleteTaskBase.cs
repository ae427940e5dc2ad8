using System.Collections.Generic;

namespace TorbeRo.Backup.Engine.PlanHistory
{
    /// <summary>
    /// Lists the versions retention deletes; after the list ran to its end, GetDaysLeft() tells the days
    /// until the next deletion and GetDelayedItems() the files kept for the delay.
    /// </summary>
    public abstract class DeleteTaskBase
    {
        protected CancelSource Canceller;
        protected int DaysLeft = int.MaxValue;
        protected readonly List<DelayedPurgeItem> Delayed = new List<DelayedPurgeItem>();

        public void SetCanceller(CancelSource canceller) { Canceller = canceller; }

        public abstract IEnumerable<FileToDelete> GetFilesToDelete();

        public int GetDaysLeft() { return DaysLeft; }

        public List<DelayedPurgeItem> GetDelayedItems() { return Delayed; }
    }
}
