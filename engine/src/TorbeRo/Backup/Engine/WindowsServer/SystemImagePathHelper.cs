using TorbeRo.Backup.Engine.PlanHistory;

namespace TorbeRo.Backup.Engine.WindowsServer
{
    /// <summary>
    /// Where system images sit in an account's history: the image folder that Windows Server Backup writes
    /// ("WindowsImageBackup/&lt;machine&gt;/&lt;backup&gt;/&lt;volume&gt;/…") under HistoryPathHelper.SystemImageFolderName.
    /// </summary>
    public static class SystemImagePathHelper
    {
        public static string GetRootFolder()
        {
            return "WindowsImageBackup";
        }

        /// <summary>
        /// The machine and the path of a stored image file below its backup folder ("&lt;machine&gt;/&lt;volume&gt;/…"),
        /// the same in each image of the machine; null for a path outside the images.
        /// </summary>
        public static string GetPathInImage(string historyPath)
        {
            string[] parts = historyPath.Split('/');
            return parts.Length > 4 && parts[0] == HistoryPathHelper.SystemImageFolderName && parts[1] == GetRootFolder() ? parts[2] + "/" + string.Join("/", parts, 4, parts.Length - 4) : null;
        }

        /// <summary>
        /// The folder a stored image file is restored to, relative to the restore's destination: under the
        /// operating system volume's folder (driverRootFolder, whose name is given as fileName, the folder to restore
        /// into) or else under the image's root.
        /// </summary>
        public static string GetLocalFolderByHistoryPath(string historyPath, string driverRootFolder, out string fileName)
        {
            string relative = historyPath.Substring(HistoryPathHelper.SystemImageFolderName.Length + 1);
            fileName = null;
            if (!string.IsNullOrEmpty(driverRootFolder) && historyPath.StartsWith(driverRootFolder + "/"))
            {
                relative = historyPath.Substring(driverRootFolder.Length + 1);
                fileName = driverRootFolder.Substring(driverRootFolder.LastIndexOf('/') + 1);
            }
            int slash = relative.LastIndexOf('/');
            return slash < 0 ? string.Empty : relative.Substring(0, slash);
        }
    }
}
