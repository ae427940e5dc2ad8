using System;
using System.IO;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// Path helpers of the engine.
    /// </summary>
    public static class PathUtil
    {
        public static string Combine(string path1, string path2)
        {
            return Path.Combine(path1, path2);
        }

        public static string GetTempFolder()
        {
            return Path.GetTempPath();
        }

        public static string GetDirectoryName(string path)
        {
            return Path.GetDirectoryName(path);
        }

        public static bool Exists(string path)
        {
            return Directory.Exists(path);
        }

        /// <summary>
        /// The root (drive) of a rooted path; empty otherwise.
        /// </summary>
        public static string GetDrive(string path)
        {
            return string.IsNullOrEmpty(path) ? string.Empty : Path.GetPathRoot(path);
        }

        public static bool IsUncPath(string path)
        {
            return !string.IsNullOrEmpty(path) && (path.StartsWith("\\\\") || path.StartsWith("//"));
        }

        /// <summary>
        /// The share (\\server\share) a path lies on; null for a path on a local disk.
        /// </summary>
        public static string GetNetworkPath(string path)
        {
            if (!IsUncPath(path))
                return null;
            string[] parts = path.Substring(2).Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
            return parts.Length < 2 ? null : path.Substring(0, 2) + parts[0] + path.Substring(0, 1) + parts[1];
        }
    }
}
