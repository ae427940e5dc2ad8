using System;
using System.IO;

namespace TorbeRo.Backup.Engine.Utils
{
    /// <summary>
    /// A local file about to be stored: its length and its times.
    /// </summary>
    public class ArchiveWriter
    {
        private readonly string path;

        public ArchiveWriter(string path)
        {
            this.path = path;
        }

        public long GetLength() { return new FileInfo(path).Length; }

        /// <summary>
        /// Dates the file: the upload stores it as modified at this time.
        /// </summary>
        public void SetModifiedDateUtc(DateTime time)
        {
            System.IO.File.SetLastWriteTimeUtc(path, time);
        }

        public void WithUtcTimes(DateTime time) { SetModifiedDateUtc(time); }
    }
}
