namespace TorbeRo.Backup.Engine.PostgreSQL
{
    /// <summary>
    /// Where a stored file of a PostgreSQL backup goes back to in the data directory.
    /// </summary>
    public static class PostgreSQLBackupFile
    {
        /// <summary>
        /// The folder of the file relative to the data directory ("" for its top, with '/'); the root folder's name for a
        /// path outside the data directory's files. fileName is a folder to put below the destination: none here.
        /// </summary>
        public static string GetRestoreFilePathFromHistoryPath(string historyPath, out string fileName)
        {
            fileName = string.Empty;
            string prefix = CloudLocationProvider.RootFolder + "/";
            if (!historyPath.StartsWith(prefix) || historyPath == CloudLocationProvider.GetCopyTarget(true, CloudLocationProvider.GetIndexPrefix()))
            {
                return GetRootFolderName();
            }
            string relative = historyPath.Substring(prefix.Length);
            int slash = relative.LastIndexOf('/');
            return slash < 0 ? string.Empty : relative.Substring(0, slash);
        }

        public static string GetRootFolderName() { return CloudLocationProvider.RootFolder; }
    }
}
