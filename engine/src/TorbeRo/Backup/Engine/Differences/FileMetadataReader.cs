using System;
using System.IO;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The size and write time of a local file.
    /// </summary>
    public class FileMetadataReader
    {
        private readonly FileInfo info;

        public FileMetadataReader(string path)
        {
            info = new FileInfo(path);
        }

        public long GetSize()
        {
            return info.Length;
        }

        public DateTime LastWriteTimeUtc
        {
            get { return info.LastWriteTimeUtc; }
        }
    }
}
