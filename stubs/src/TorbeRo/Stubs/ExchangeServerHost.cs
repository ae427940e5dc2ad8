// Stand-in for the Exchange server on this machine: Exchange/server.xml in StandInSettings.DataFolder holds its
// version and its databases (name, mailbox or public folder, storage group and whether it is clustered, the data file
// and the log folder).
using System.Collections.Generic;
using System.IO;

namespace TorbeRo.Stubs
{
    public static class ExchangeServerHost
    {
        private static string ServerFile
        {
            get { return Path.Combine(StandInSettings.Folder("Exchange"), "server.xml"); }
        }

        private static ExchangeServerData Load()
        {
            return StandInSettings.Load<ExchangeServerData>(ServerFile) ?? new ExchangeServerData();
        }

        public static void SetVersion(string version)
        {
            ExchangeServerData data = Load();
            data.Version = version;
            StandInSettings.Save(ServerFile, data);
        }

        /// <summary>Adds a database (storageGroup null: one with its own logs, as from Exchange 2010 on).</summary>
        public static void AddDatabase(string name, bool isPublicFolder, string storageGroup, bool clustered, string dataFile, string logFolder)
        {
            ExchangeServerData data = Load();
            data.Databases.RemoveAll(d => d.Name == name);
            data.Databases.Add(new ExchangeDatabaseData { Name = name, IsPublicFolder = isPublicFolder, StorageGroup = storageGroup, IsClustered = clustered, DataFile = dataFile, LogFolder = logFolder });
            StandInSettings.Save(ServerFile, data);
        }

        /// <summary>The server's version; null when no Exchange server is installed.</summary>
        public static string GetVersion()
        {
            return Load().Version;
        }

        public static List<ExchangeDatabaseData> GetDatabases()
        {
            return Load().Databases;
        }
    }

    public class ExchangeServerData
    {
        public string Version;
        public List<ExchangeDatabaseData> Databases = new List<ExchangeDatabaseData>();
    }

    public class ExchangeDatabaseData
    {
        public string Name;
        public bool IsPublicFolder;
        public string StorageGroup;
        public bool IsClustered;
        public string DataFile;
        public string LogFolder;
    }
}
