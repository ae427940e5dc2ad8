using System.IO;

namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// Checks a file given as a plan source: a full path with no character a path cannot hold.
    /// </summary>
    public static class CloudPathChecker
    {
        public static bool IsValidPath(string path)
        {
            return !string.IsNullOrEmpty(path) && path.IndexOfAny(Path.GetInvalidPathChars()) < 0 && Path.IsPathRooted(path);
        }
    }
}
