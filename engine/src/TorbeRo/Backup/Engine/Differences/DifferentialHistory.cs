using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The changed pages of the differential versions an account holds of each file since its last full version,
    /// one version a line (page indexes separated by spaces) in a file under the settings folder named after the
    /// file's path.
    /// </summary>
    public class DifferentialHistory
    {
        private readonly string folder;

        public DifferentialHistory(string folder)
        {
            this.folder = folder;
        }

        /// <summary>
        /// The distinct pages up to maxPage of count versions from the first one, by page index.
        /// </summary>
        public Dictionary<uint, PageDifference> GetVersions(string file, uint maxPage, int first, int count)
        {
            Dictionary<uint, PageDifference> pages = new Dictionary<uint, PageDifference>();
            string path = GetPath(file);
            string[] versions = File.Exists(path) ? File.ReadAllLines(path) : new string[0];
            for (int i = first; i < versions.Length && i - first < count; i++)
            {
                foreach (string item in versions[i].Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries))
                {
                    uint page = uint.Parse(item, CultureInfo.InvariantCulture);
                    if (page <= maxPage)
                    {
                        pages[page] = new PageDifference(page);
                    }
                }
            }
            return pages;
        }

        /// <summary>
        /// Adds a differential version of the file with its changed pages; with none (a full version) the file's
        /// history starts anew.
        /// </summary>
        public void Record(string file, IEnumerable<uint> pages)
        {
            string path = GetPath(file);
            Directory.CreateDirectory(folder);
            if (pages == null)
            {
                File.Delete(path);
                return;
            }
            File.AppendAllText(path, string.Join(" ", pages) + "\n");
        }

        private string GetPath(string file)
        {
            return Path.Combine(folder, file.Replace('/', '_').Replace('\\', '_').Replace(':', '_') + ".pages");
        }
    }
}
