// Stand-in for Windows Server Backup (the system image backup of Windows Server) on this machine: kept under
// WindowsBackup/ in StandInSettings.DataFolder. The feature is installed when the file "feature-installed" is there;
// each volume is a folder under volumes/ (its files) with volume.xml beside it; a backup copies the chosen volumes
// into a target folder, as WindowsImageBackup/<machine>/<time>/<volume>/, with a catalog.xml.
using System;
using System.Collections.Generic;
using System.IO;
using TorbeRo.Backup.Engine.WindowsServer.PowerShell;

namespace TorbeRo.Stubs
{
    public static class WindowsServerBackupHost
    {
        private static string Root
        {
            get { return StandInSettings.Folder("WindowsBackup"); }
        }

        public static bool IsFeatureInstalled()
        {
            return File.Exists(Path.Combine(Root, "feature-installed"));
        }

        /// <summary>Throws WindowsServerBackupFeatureNotInstalledException when the feature is not installed.</summary>
        public static void CheckFeatureInstalled()
        {
            if (!IsFeatureInstalled())
            {
                throw new WindowsServerBackupFeatureNotInstalledException("The Windows Server Backup feature is not installed.");
            }
        }

        public static void InstallFeature()
        {
            File.WriteAllText(Path.Combine(Root, "feature-installed"), DateTime.UtcNow.ToString("o"));
        }

        /// <summary>Adds a volume (e.g. "C:") and gives its folder, into which its files may be written.</summary>
        public static string AddVolume(string name, string label, bool isSystem, bool isCritical)
        {
            string folder = Path.Combine(Root, "volumes", StandInSettings.SafeName(name));
            Directory.CreateDirectory(folder);
            StandInSettings.Save(folder + ".xml", new WindowsVolume { Name = name, Label = label, IsSystem = isSystem, IsCritical = isCritical });
            return folder;
        }

        public static List<WindowsVolume> GetVolumes()
        {
            List<WindowsVolume> volumes = new List<WindowsVolume>();
            string folder = Path.Combine(Root, "volumes");
            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder, "*.xml"))
                {
                    WindowsVolume volume = StandInSettings.Load<WindowsVolume>(file);
                    volume.Folder = file.Substring(0, file.Length - 4);
                    volumes.Add(volume);
                }
            }
            volumes.Sort((a, b) => string.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase));
            return volumes;
        }

        /// <summary>
        /// Backs the named volumes (all critical ones with criticalVolumes) up into targetFolder and gives the folder
        /// of this backup. Throws when the feature is not installed or a volume does not exist.
        /// </summary>
        public static string BackUp(IEnumerable<string> volumeNames, bool criticalVolumes, string targetFolder)
        {
            CheckFeatureInstalled();
            List<WindowsVolume> all = GetVolumes();
            List<WindowsVolume> chosen = all.FindAll(v => criticalVolumes && (v.IsCritical || v.IsSystem));
            foreach (string name in volumeNames ?? new string[0])
            {
                WindowsVolume volume = all.Find(v => string.Equals(v.Name, name, StringComparison.OrdinalIgnoreCase));
                if (volume == null)
                {
                    throw new DirectoryNotFoundException(string.Format("The volume '{0}' does not exist.", name));
                }
                if (!chosen.Contains(volume))
                {
                    chosen.Add(volume);
                }
            }
            string backup = Path.Combine(targetFolder, "WindowsImageBackup", Environment.MachineName, "Backup " + DateTime.UtcNow.ToString("yyyy-MM-dd HHmmss"));
            WindowsBackupCatalog catalog = new WindowsBackupCatalog { Machine = Environment.MachineName, Time = DateTime.UtcNow };
            foreach (WindowsVolume volume in chosen)
            {
                StandInSettings.CopyFolder(volume.Folder, Path.Combine(backup, StandInSettings.SafeName(volume.Name)));
                catalog.Volumes.Add(volume);
            }
            StandInSettings.Save(Path.Combine(backup, "catalog.xml"), catalog);
            return backup;
        }
    }

    public class WindowsVolume
    {
        public string Name;
        public string Label;
        public bool IsSystem;
        public bool IsCritical;
        /// <summary>Where the volume's files are (not stored).</summary>
        [System.Xml.Serialization.XmlIgnore]
        public string Folder;
    }

    public class WindowsBackupCatalog
    {
        public string Machine;
        public DateTime Time;
        public List<WindowsVolume> Volumes = new List<WindowsVolume>();
    }
}
