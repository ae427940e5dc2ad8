using System.Collections.Generic;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The page rules of block-level backups shared by the scanners.
    /// </summary>
    public static class IDifferenceScanner
    {
        public const int MinPageSize = 4096;
        public const long MaxPageCount = 65536;

        /// <summary>
        /// The pages of both lists, each once, in page order.
        /// </summary>
        public static List<PageDifference> DistinctPageIndexes(List<PageDifference> first, List<PageDifference> second)
        {
            SortedDictionary<uint, PageDifference> pages = new SortedDictionary<uint, PageDifference>();
            foreach (PageDifference page in first)
            {
                pages[page.PageIndex] = page;
            }
            foreach (PageDifference page in second)
            {
                pages[page.PageIndex] = page;
            }
            return new List<PageDifference>(pages.Values);
        }

        /// <summary>
        /// 4 KB pages, doubled until the file has at most MaxPageCount of them.
        /// </summary>
        public static int CalculateDifferencesPageSize(long fileSize)
        {
            int size = MinPageSize;
            while (fileSize / size > MaxPageCount)
            {
                size *= 2;
            }
            return size;
        }
    }
}
