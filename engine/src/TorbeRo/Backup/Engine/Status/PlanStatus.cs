using System;
using System.IO;
using System.Xml.Serialization;
using TorbeRo.Backup.Engine.Status.Error;

namespace TorbeRo.Backup.Engine.Status
{
    public class PlanStatus : CopyStatus
    {
        /// <summary>
        /// XmlSerializer, used by Load, needs this parameterless constructor.
        /// </summary>
        public PlanStatus()
        {
        }

        public PlanStatus(Guid planId)
        {
            PlanID = planId;
        }

        /// <summary>
        /// The saved status of the plan, or null when none is saved.
        /// </summary>
        public static PlanStatus Load(Guid planId)
        {
            string file = GetFileName(planId);
            // A missing file is not an error; callers get null instead.
            if (!File.Exists(file))
            {
                return null;
            }
            using (FileStream stream = File.OpenRead(file))
            {
                return (PlanStatus)new XmlSerializer(typeof(PlanStatus)).Deserialize(stream);
            }
        }
    }
}
