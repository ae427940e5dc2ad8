using System.IO;

namespace TorbeRo.Backup.Engine
{
    public static class PathHelper
    {
        public static string Combine(string folder, string name) { return Path.Combine(folder, name); }

        public static string a(string folder, string name) { return Combine(folder, name); }

        public static string GetFileName(string path) { return Path.GetFileName(path); }

        public static string c(string path) { return GetFileName(path); }

        public static string GetTempFileName() { return Path.GetTempFileName(); }
    }
}
