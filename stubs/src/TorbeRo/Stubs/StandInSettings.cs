// Stand-in support: the one setting that places the data of every stand-in (cloud storage, SQL Server,
// VMware/Hyper-V hosts, Windows Server Backup, VSS) in a local folder, and the small file helpers they share.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

namespace TorbeRo.Stubs
{
    public static class StandInSettings
    {
        private static string s_dataFolder;

        /// <summary>
        /// The folder under which every stand-in keeps its data (Cloud/, SqlServer/, VMHosts/, WindowsBackup/, Vss/).
        /// Unset, it is "TorbeRo.StandIns" under the temporary folder.
        /// </summary>
        public static string DataFolder
        {
            get { return s_dataFolder ?? Path.Combine(Path.GetTempPath(), "TorbeRo.StandIns"); }
            set { s_dataFolder = value; }
        }

        /// <summary>Points the stand-ins at the folder "StandIns" under the given settings folder.</summary>
        public static void UseSettingsFolder(string settingsFolder)
        {
            DataFolder = Path.Combine(settingsFolder, "StandIns");
        }

        internal static string Folder(string part)
        {
            string folder = Path.Combine(DataFolder, part);
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>A name made safe as one folder or file name.</summary>
        internal static string SafeName(string name)
        {
            return Uri.EscapeDataString(name ?? string.Empty).Replace("*", "%2A");
        }

        internal static string Hash(string text)
        {
            using (SHA1 sha = SHA1.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", string.Empty);
            }
        }

        internal static string HashFile(string path)
        {
            using (SHA1 sha = SHA1.Create())
            using (FileStream stream = File.OpenRead(path))
            {
                return BitConverter.ToString(sha.ComputeHash(stream)).Replace("-", string.Empty);
            }
        }

        internal static T Load<T>(string path) where T : class
        {
            if (!File.Exists(path))
            {
                return null;
            }
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        /// <summary>Writes through a temporary file, so a reader never sees half a file.</summary>
        internal static void Save<T>(string path, T value)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string temp = path + "." + Guid.NewGuid().ToString("N") + ".tmp";
            using (FileStream stream = File.Create(temp))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, value);
            }
            try
            {
                File.Move(temp, path);
            }
            catch (IOException) when (File.Exists(path))
            {
                File.Replace(temp, path, null);
            }
        }

        internal static void CopyFolder(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            }
            foreach (string folder in Directory.GetDirectories(source))
            {
                CopyFolder(folder, Path.Combine(target, Path.GetFileName(folder)));
            }
        }
    }
}
