using System.Collections.Generic;

namespace TorbeRo.Backup.Engine.PlanHistory
{
    /// <summary>
    /// Lists the versions retention deletes; after the list ran to its end, c() tells the days until
    /// the next deletion and C() the files kept for the delay.
    /// </summary>
    public abstract class DeleteTaskBase
    {
        protected CancelSource Canceller;
        protected int DaysLeft = int.MaxValue;
        protected readonly List<DelayedPurgeItem> Delayed = new List<DelayedPurgeItem>();

        public void A(CancelSource canceller) { Canceller = canceller; }

        public abstract IEnumerable<FileToDelete> bi();

        public int c() { return DaysLeft; }

        public List<DelayedPurgeItem> C() { return Delayed; }
    }
}
