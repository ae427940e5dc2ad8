using System;

namespace TorbeRo.Backup.Engine.Plan
{
    public class PlanChangedEventArgs : EventArgs
    {
        public PlanChangedEventArgs(BasePlan plan)
        {
            // The plan is stored as given, null included, without checks.
            Plan = plan;
        }

        public BasePlan Plan { get; private set; }
    }
}
