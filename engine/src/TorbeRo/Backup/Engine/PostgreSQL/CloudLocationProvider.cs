using System.Linq;

namespace TorbeRo.Backup.Engine.PostgreSQL
{
    /// <summary>
    /// Where a PostgreSQL backup is stored: the data directory's files under the root folder ("PostgreSQL/folder/name"),
    /// the index of each backup at "PostgreSQL/$index$".
    /// </summary>
    public static class CloudLocationProvider
    {
        public const string RootFolder = "PostgreSQL";

        /// <summary>
        /// The history path of a file (name) in a folder of the data directory ("" or "/a/b"), under the root folder when inRoot.
        /// </summary>
        public static string GetCopyTarget(bool inRoot, string folder, string name = null)
        {
            return string.Join("/", new[] { inRoot ? RootFolder : null, folder, name }.Select(p => (p ?? string.Empty).Trim('/')).Where(p => p.Length > 0));
        }

        public static string GetIndexPrefix() { return "$index$"; }
    }
}
