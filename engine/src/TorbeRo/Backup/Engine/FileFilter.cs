using System.Collections.Generic;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// A selection in an account's history: the local paths (files or folders) to browse to.
    /// </summary>
    public class FileFilter
    {
        public FileFilter(FileScanner scanner)
        {
            Scanner = scanner;
        }

        public FileScanner Scanner { get; private set; }

        public List<string> BrowseTo { get; } = new List<string>();
    }
}
