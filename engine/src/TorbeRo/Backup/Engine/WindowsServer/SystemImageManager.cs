using System;
using System.Collections.Generic;
using System.Linq;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.PlanHistory;

namespace TorbeRo.Backup.Engine.WindowsServer
{
    /// <summary>
    /// The system images an account holds, read from its history. An image is a backup folder
    /// ("$SystemImage$/WindowsImageBackup/&lt;machine&gt;/&lt;backup&gt;") whose files are stored with the image's time.
    /// </summary>
    public class SystemImageManager
    {
        private readonly Dictionary<string, List<TorbeRo.Backup.Engine.PlanHistory.File>> images = new Dictionary<string, List<TorbeRo.Backup.Engine.PlanHistory.File>>();

        public static SystemImageManager Create(BaseConnection catalog, UsageSnapshot history)
        {
            SystemImageManager manager = new SystemImageManager();
            foreach (TorbeRo.Backup.Engine.PlanHistory.File file in history.GetFiles())
            {
                if (SystemImagePathHelper.GetPathInImage(file.Path) != null)
                {
                    string image = string.Join("/", file.Path.Split('/'), 0, 4);
                    if (!manager.images.ContainsKey(image))
                    {
                        manager.images[image] = new List<TorbeRo.Backup.Engine.PlanHistory.File>();
                    }
                    manager.images[image].Add(file);
                }
            }
            return manager;
        }

        /// <summary>
        /// The files of the last image made at or before the time (any time before year 2: the last image); with
        /// OSDriverOnly only those of its operating system volume (the volume with a Windows folder). Null if there is
        /// none.
        /// </summary>
        public SystemImageFileList GetSystemImageBackupFileList(SystemImageBackupKinds kind, DateTime pointInTimeUtc)
        {
            var found = images.Select(i => new { Folder = i.Key, Files = i.Value, Time = i.Value.SelectMany(f => f.Versions).Max(v => v.ModifyDateUTC) })
                .Where(i => pointInTimeUtc.Year < 2 || i.Time <= pointInTimeUtc).OrderBy(i => i.Time).LastOrDefault();
            if (found == null)
            {
                return null;
            }
            SystemImageFileList result = new SystemImageFileList();
            if (kind == SystemImageBackupKinds.OSDriverOnly)
            {
                string[] system = found.Files.Select(f => f.Path.Split('/')).FirstOrDefault(p => p.Length > 6 && string.Equals(p[5], "Windows", StringComparison.OrdinalIgnoreCase));
                if (system == null)
                {
                    return null;
                }
                result.DriverRootFolder = string.Join("/", system, 0, 5);
            }
            result.Files.AddRange(found.Files.Where(f => f.GetVersionByDate(found.Time) != null && (result.DriverRootFolder == null || f.Path.StartsWith(result.DriverRootFolder + "/")))
                .Select(f => new SystemImageFile { HistoryPath = f.Path, DateModifiedUTC = found.Time }));
            return result;
        }
    }
}
