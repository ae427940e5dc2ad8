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
            string file = GetFileName(PlanID);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (FileStream stream = File.Create(file))
            {
                new XmlSerializer(GetType()).Serialize(stream, this);
            }
        }
    }
}
