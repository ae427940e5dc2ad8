using System;
using System.IO;
using System.Xml.Serialization;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// What the product stores of its licence: the licence file of the settings folder. Only the
    /// licence server's confirmation of the activation (see Licensing) makes it a licence.
    /// </summary>
    public class LicenseData
    {
        private static LicenseData instance;
        private static string loadedFrom;

        public string UserEmail { get; set; }
        public string ActivateKey { get; set; }
        public string ActivationCode { get; set; }
        public DateTime? LicenseExpireDate { get; set; }
        public DateTime? LicenseCreateDate { get; set; }
        public string TrialKey { get; set; }

        [XmlIgnore]
        public string LicenseKey { get { return ActivateKey; } }
        public DateTime? TrialExpiresOn { get; set; }
        /// <summary>
        /// Whether one settings folder serves all users of the computer.
        /// </summary>
        public bool CommonUserMode { get; set; }

        public static string FileName
        {
            get { return Path.Combine(EngineSettings.DefaultSettingsFolder, "license.xml"); }
        }

        /// <summary>
        /// The licence data of the current settings folder, read on first use.
        /// </summary>
        public static LicenseData Instance
        {
            get
            {
                if (instance == null || loadedFrom != FileName)
                {
                    Load();
                }
                return instance;
            }
        }

        public static void Load()
        {
            loadedFrom = FileName;
            instance = Load(loadedFrom);
        }

        /// <summary>
        /// The licence data kept in the given file (empty when there is no file).
        /// </summary>
        public static LicenseData Load(string path)
        {
            if (!File.Exists(path))
            {
                return new LicenseData();
            }
            using (FileStream stream = File.OpenRead(path))
            {
                return (LicenseData)new XmlSerializer(typeof(LicenseData)).Deserialize(stream);
            }
        }

        public static void Save()
        {
            Directory.CreateDirectory(EngineSettings.DefaultSettingsFolder);
            using (FileStream stream = File.Create(FileName))
            {
                new XmlSerializer(typeof(LicenseData)).Serialize(stream, Instance);
            }
        }
    }
}
