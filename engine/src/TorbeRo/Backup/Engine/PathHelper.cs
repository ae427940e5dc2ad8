using System.IO;

namespace TorbeRo.Backup.Engine
{
    public static class PathHelper
    {
        public static string Combine(string folder, string name) { return Path.Combine(folder, name); }

        public static string GetFileName(string path) { return Path.GetFileName(path); }

        public static string GetTempFileName() { return Path.GetTempFileName(); }
        /// <summary>
        /// A path that leads elsewhere than it reads (relative, or with "." or "..").
        /// </summary>
        public static bool IsRedirectedPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            return !string.Equals(path.TrimEnd(Path.DirectorySeparatorChar), GetOriginalPath(path), System.StringComparison.Ordinal);
        }

        /// <summary>
        /// The full path a path resolves to.
        /// </summary>
        public static string GetOriginalPath(string path)
        {
            return Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar);
        }
    }
}
