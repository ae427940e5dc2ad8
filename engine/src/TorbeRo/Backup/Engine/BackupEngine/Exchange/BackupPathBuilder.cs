using System.Linq;

namespace TorbeRo.Backup.Engine.BackupEngine.Exchange
{
    /// <summary>
    /// History paths of Exchange backups: "Exchange/host/storage group/database/file", the logs in "Exchange/host/name/Logs",
    /// the metadata in "Exchange/host/storage group/database/metadata.xml" (a missing storage group is left out).
    /// </summary>
    public static class BackupPathBuilder
    {
        public const string RootFolder = "Exchange";

        public static string GetDataFilePath(bool inRoot, string host, string storageGroup, string database, string file)
        {
            return Join(inRoot, host, storageGroup, database, file);
        }

        public static string GetLogFolderPath(bool inRoot, string host, string name, bool unused, string subfolder = null)
        {
            return Join(inRoot, host, name, "Logs", subfolder);
        }

        public static string GetMetadataPath(bool inRoot, string host, string storageGroup, string database)
        {
            return Join(inRoot, host, storageGroup, database, "metadata.xml");
        }

        private static string Join(bool inRoot, params string[] parts)
        {
            return string.Join("/", new[] { inRoot ? RootFolder : null }.Concat(parts).Where(p => !string.IsNullOrEmpty(p)));
        }
    }
}
