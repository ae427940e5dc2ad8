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
    }
}
