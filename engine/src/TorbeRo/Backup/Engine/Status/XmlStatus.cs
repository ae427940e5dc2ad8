using System;
using System.IO;
using System.Xml.Serialization;

namespace TorbeRo.Backup.Engine.Status
{
    /// <summary>
    /// A status kept as an XML file in the settings folder's Status folder, named after the plan.
    /// </summary>
    public class XmlStatus
    {
        public Guid PlanID { get; set; }

        public static string GetFileName(Guid planId)
        {
            return Path.Combine(EngineSettings.DefaultSettingsFolder, "Status", planId + ".xml");
        }

        public void Save()
        {
            lock (this)
            {
                SaveFile();
            }
        }

        /// <summary>
        /// A run of the plan runner writes this status from now on: it is running since now.
        /// </summary>
        public void SetEngineMode()
        {
            CopyStatus copy = this as CopyStatus;
            if (copy != null)
            {
                copy.IsRunning = true;
            }
            PlanStatus plan = this as PlanStatus;
            if (plan != null)
            {
                plan.LastRunTime = DateTime.Now;
            }
        }

        private void SaveFile()
        {
            string file = GetFileName(PlanID);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (FileStream stream = File.Create(file))
            {
                new XmlSerializer(GetType()).Serialize(stream, this);
            }
        }
    }
}
