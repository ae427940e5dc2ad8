using System.IO;

namespace TorbeRo.Backup.Engine.Utils
{
    /// <summary>
    /// A file or folder's attributes, read without following a link (a link is a ReparsePoint).
    /// </summary>
    public class FileInfoFactory
    {
        private readonly string path;

        public FileInfoFactory(string path)
        {
            this.path = path;
        }

        public FileAttributes GetAttributes() { return System.IO.File.GetAttributes(path); }
    }
}
