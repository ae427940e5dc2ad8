using System;
using System.Collections.Generic;
using System.Linq;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Status.Monitoring;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The plans of the settings folder as the console works with them; PlansChanged tells of every plan
    /// saved, added or deleted through it.
    /// </summary>
    public static class PlanManager
    {
        public static event EventHandler<PlanChangedEventArgs> PlansChanged;

        public static IEnumerable<BasePlan> GetPlans()
        {
            return PlanStore.GetPlans();
        }

        public static void SavePlan(BasePlan plan)
        {
            PlanStore.Save(plan);
            plan.RaisePlanChanged();
            PlansChanged?.Invoke(null, new PlanChangedEventArgs(plan));
        }

        public static void UpdatePlan(BasePlan plan)
        {
            SavePlan(plan);
        }

        public static void AddPlan(BasePlan plan)
        {
            SavePlan(plan);
        }

        public static void DeletePlan(BasePlan plan)
        {
            PlanStore.Delete(plan);
            PlansChanged?.Invoke(null, new PlanChangedEventArgs(plan));
        }

        /// <summary>
        /// What the clone dialog offers: the names already taken.
        /// </summary>
        public static object GetPlanDataToClone(BasePlan plan)
        {
            List<string> names = new List<string>();
            foreach (BasePlan p in GetPlans())
            {
                names.Add(p.Name);
            }
            return names;
        }

        public static void CreateClonePlan(BasePlan plan)
        {
            SavePlan(plan);
        }

        // The console's start.

        /// <summary>
        /// Tells the monitoring of an event of the console (e.g. that it started); it goes to the log.
        /// </summary>
        public static void NotifyEvent(MonitoringEventsInformation info)
        {
            TorbeRo.Base.TordaFenLogger.GetLogger("Monitoring").InfoFormat("{0} ({1}, active: {2})", info.Name, info.EventType, info.Active);
        }

        /// <summary>
        /// Checks the plans against the policies of a remote management; a console that is not
        /// remotely managed has none.
        /// </summary>
        public static void VerifyPolicies()
        {
        }
    
        // The plan wizards' names for saving a plan, and the VM plans' licensed count.
        public static void ActivatePlan(BasePlan plan)
        {
            SavePlan(plan);
        }

        public static void PutPlan(BasePlan plan)
        {
            SavePlan(plan);
        }

        /// <summary>
        /// The sockets the VM plans would hold with this plan on the given server: its sockets, and those recorded for
        /// the servers of the other VMware plans.
        /// </summary>
        public static int GetLicensedVmNumber(string server, int sockets, BasePlan plan)
        {
            return sockets + GetPlans().OfType<TorbeRo.Backup.Engine.Plan.VM.BackupVirtualMachinesESXiPlan>()
                .Where(p => p.ID != plan.ID && !string.Equals(p.ConnectionHost, server, StringComparison.OrdinalIgnoreCase))
                .Select(p => p.ConnectionHost).Distinct(StringComparer.OrdinalIgnoreCase)
                .Sum(s => TorbeRo.Backup.Engine.PlanHistory.SqliteDatabaseAccessor.BaseDatabaseUtil.GetSocketCount(s));
        }
}
}
