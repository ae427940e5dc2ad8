using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Status;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The plans of the settings folder: one XML file per plan in its Plans folder, named after the
    /// plan's ID.
    /// </summary>
    public static class PlanStore
    {
        public static string PlansFolder
        {
            get { return Path.Combine(EngineSettings.DefaultSettingsFolder, "Plans"); }
        }

        public static string GetPlanFileName(Guid id)
        {
            return Path.Combine(PlansFolder, id + ".xml");
        }

        /// <summary>
        /// Every stored plan, ordered by name.
        /// </summary>
        public static IEnumerable<BasePlan> GetPlans()
        {
            List<BasePlan> plans = new List<BasePlan>();
            if (Directory.Exists(PlansFolder))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(BasePlan));
                foreach (string file in Directory.GetFiles(PlansFolder, "*.xml"))
                {
                    using (FileStream stream = File.OpenRead(file))
                    {
                        plans.Add((BasePlan)serializer.Deserialize(stream));
                    }
                }
            }
            plans.Sort((a, b) => string.Compare(a.Name, b.Name, StringComparison.CurrentCultureIgnoreCase));
            return plans;
        }

        /// <summary>
        /// The file backup plans (of class Plan and its subclasses).
        /// </summary>
        public static IEnumerable<BasePlan> GetAll()
        {
            return new List<BasePlan>(GetPlans()).FindAll(p => p is TorbeRo.Backup.Engine.Plan.Plan);
        }

        public static BasePlan FindByName(string name)
        {
            return new List<BasePlan>(GetPlans()).Find(p => string.Equals(p.Name, name, StringComparison.InvariantCultureIgnoreCase));
        }

        public static void Save(BasePlan plan)
        {
            Directory.CreateDirectory(PlansFolder);
            using (FileStream stream = File.Create(GetPlanFileName(plan.ID)))
            {
                new XmlSerializer(typeof(BasePlan)).Serialize(stream, plan);
            }
        }

        /// <summary>
        /// Removes the plan's file and its saved status.
        /// </summary>
        public static void Delete(BasePlan plan)
        {
            File.Delete(GetPlanFileName(plan.ID));
            File.Delete(PlanStatus.GetFileName(plan.ID));
        }
    }
}
