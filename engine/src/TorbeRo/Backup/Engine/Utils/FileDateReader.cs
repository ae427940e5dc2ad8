using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace TorbeRo.Backup.Engine.Utils
{
    public static class FileDateReader
    {
        [DllImport("libc", SetLastError = true)]
        private static extern int readlink(string path, byte[] buffer, int size);

        /// <summary>
        /// The full path a symbolic link points to.
        /// </summary>
        public static string GetLinkTarget(string link)
        {
            byte[] buffer = new byte[4096];
            // A trailing separator is trimmed so that readlink reads the link itself, not the
            // folder it points to.
            int length = readlink(link.TrimEnd(Path.DirectorySeparatorChar), buffer, buffer.Length);
            if (length < 0)
            {
                throw new IOException(string.Format("'{0}' is not a link.", link));
            }
            string target = Encoding.UTF8.GetString(buffer, 0, length);
            // A relative target is resolved from the link's folder: link "/a/b/l" pointing to
            // "../c" gives "/a/c". An absolute target stays as it is.
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(link.TrimEnd(Path.DirectorySeparatorChar)), target));
        }

        public static DateTime GetModifiedDateUtc(string path) { return System.IO.File.GetLastWriteTimeUtc(path); }
    }
}
