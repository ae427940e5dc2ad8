namespace TorbeRo.Backup.Engine.BackupBrowser.VM
{
    /// <summary>
    /// Where VM backups sit in an account's history: "$VM$/&lt;server&gt;/&lt;machine&gt;/&lt;file in the machine's backup&gt;"
    /// (the machine's backup is its vm.xml and its disks/ folder).
    /// </summary>
    public static class VMHistoryPathHelper
    {
        public static string GetRootFolderName()
        {
            return "$VM$";
        }

        /// <summary>
        /// Gives the backup (root and server) of a path in it, and the machine's name as relative path; null if the
        /// path is not in a machine's backup.
        /// </summary>
        public static string ParseHistoryPath(string historyPath, out string relativePath, out VMPathInfo pathInfo)
        {
            string[] parts = historyPath.Split(new[] { '/' }, 4);
            relativePath = null;
            pathInfo = null;
            if (parts.Length < 3 || parts[0] != GetRootFolderName())
            {
                return null;
            }
            relativePath = parts[2];
            pathInfo = new VMPathInfo { Server = parts[1], MachineName = parts[2], FilePath = parts.Length > 3 ? parts[3] : string.Empty };
            return parts[0] + "/" + parts[1];
        }

        /// <summary>
        /// The folder of a stored file within its machine's backup, and the machine's name as fileName (the folder a
        /// restore puts the machine in). A path that is in no machine's backup gives the root folder name.
        /// </summary>
        public static string GetRestoreFilePathFromHistoryPath(string historyPath, out string fileName)
        {
            string relativePath;
            VMPathInfo info;
            fileName = null;
            if (ParseHistoryPath(historyPath, out relativePath, out info) == null || info.FilePath.Length == 0)
            {
                return GetRootFolderName();
            }
            fileName = info.MachineName;
            int slash = info.FilePath.LastIndexOf('/');
            return slash < 0 ? string.Empty : info.FilePath.Substring(0, slash);
        }
    }
}
