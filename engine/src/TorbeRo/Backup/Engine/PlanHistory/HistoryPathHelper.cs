using System.IO;

namespace TorbeRo.Backup.Engine.PlanHistory
{
    /// <summary>
    /// Paths in an account's history: a local path without its root ("C:\x\y" is "C/x/y", "/x/y" is
    /// "x/y"), and the folders of the files the engine keeps beside them.
    /// </summary>
    public static class HistoryPathHelper
    {
        public const string ConfigurationFolderName = "$Configuration$";
        public const string ReportFolderName = "$Reports$";
        public const string SystemImageFolderName = "$SystemImage$";
        public const string DatabaseFolderName = "$MSSQL$";
        public const string ExchangeFolderName = BackupEngine.Exchange.BackupPathBuilder.RootFolder;
        public const string CloudFolderName = "$Cloud$";
        // Hyper-V machines are stored as the VMware ones (VMHistoryPathHelper).
        public const string HVFolderName = "$VM$";

        /// <summary>
        /// Whether a history path is one of the product's own folders ("$...$") rather than made from a local path.
        /// </summary>
        public static bool IsCustomPath(string historyPath)
        {
            return historyPath.StartsWith("$", System.StringComparison.Ordinal);
        }

        public static string GetHistoryPathFromLocal(string localPath, string prefix, string computer)
        {
            string path = localPath.Replace('\\', '/');
            if (path.Length > 1 && path[1] == ':')
            {
                path = path.Substring(0, 1) + path.Substring(2);
            }
            return path.Trim('/');
        }

        /// <summary>
        /// The local path a history path came from.
        /// </summary>
        public static string GetLocalPathFromHistory(string historyPath)
        {
            if (Path.DirectorySeparatorChar == '/')
            {
                return "/" + historyPath;
            }
            int slash = historyPath.IndexOf('/');
            return slash < 0 ? historyPath + ":\\" : historyPath.Substring(0, slash) + ":\\" + historyPath.Substring(slash + 1).Replace('/', '\\');
        }
    }
}
