using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// Compares a file with its previous copy page by page; each call to CalculateDifferentialPartsList scans the
    /// next batch of pages and returns the changed ones, an empty list once the file is done. Pages past the end
    /// of the old copy are changed.
    /// </summary>
    public class DifferenceScanner : IDisposable
    {
        /// <summary>
        /// Pages compared per batch; progress is reported after each batch.
        /// </summary>
        private const int BatchPages = 256;
        private readonly FileStream oldFile;
        private readonly FileStream newFile;
        private readonly Stopwatch watch = new Stopwatch();
        private uint nextPage;
        private bool cancelled;

        public DifferenceScanner(string oldPath, string newPath, int pageSize)
        {
            oldFile = File.OpenRead(oldPath);
            newFile = File.OpenRead(newPath);
            // A pageSize of zero or less lets the page size be chosen from the new file's length.
            PageSize = pageSize > 0 ? pageSize : IDifferenceScanner.CalculateDifferencesPageSize(newFile.Length);
            // Rounded up so a partial last page counts: 10,000 bytes with 4,096-byte pages gives 3
            // pages. An empty file gives 0 pages.
            PageCount = (uint)((newFile.Length + PageSize - 1) / PageSize);
        }

        public event EventHandler<DifferenceProgressArgs> Progress;

        public int PageSize { get; private set; }
        public uint PageCount { get; private set; }

        public List<PageDifference> CalculateDifferentialPartsList()
        {
            List<PageDifference> changed = new List<PageDifference>();
            byte[] oldPage = new byte[PageSize], newPage = new byte[PageSize];
            // Scans batch after batch until one holds a change, the file ends or Cancel is seen,
            // so an empty result means the file is done or the scan was cancelled. nextPage
            // carries over, so the next call resumes where this one stopped. Cancel is checked
            // only between batches.
            for (uint end = Math.Min(PageCount, nextPage + BatchPages); !cancelled && nextPage < end && changed.Count == 0; end = Math.Min(PageCount, nextPage + BatchPages))
            {
                watch.Start();
                for (; nextPage < end; nextPage++)
                {
                    long offset = (long)nextPage * PageSize;
                    int newLength = Read(newFile, offset, newPage);
                    // Differing read lengths count as a change. This covers pages past the end of
                    // the old file, which read 0 bytes, and a last page of different size.
                    if (Read(oldFile, offset, oldPage) != newLength || !Same(oldPage, newPage, newLength))
                    {
                        changed.Add(new PageDifference(nextPage));
                    }
                }
                watch.Stop();
                if (Progress != null)
                {
                    // Counts whole pages, so on the last page the figure can exceed the file
                    // length. The stopwatch is never reset, so speed is the average over all
                    // calls. The 0.001 s floor prevents a division by zero.
                    double read = (double)nextPage * PageSize;
                    Progress(this, new DifferenceProgressArgs { Progress = 100.0 * nextPage / PageCount, Speed = read / Math.Max(watch.Elapsed.TotalSeconds, 0.001) });
                }
            }
            return changed;
        }

        private static int Read(FileStream file, long offset, byte[] buffer)
        {
            if (offset >= file.Length)
            {
                return 0;
            }
            file.Position = offset;
            int total = 0, read;
            // FileStream.Read may return fewer bytes than asked, so reading repeats until the
            // buffer is full or the file ends.
            while (total < buffer.Length && (read = file.Read(buffer, total, buffer.Length - total)) > 0)
            {
                total += read;
            }
            return total;
        }

        private static bool Same(byte[] a, byte[] b, int length)
        {
            for (int i = 0; i < length; i++)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }
            return true;
        }

        public void Cancel()
        {
            cancelled = true;
        }

        public void Dispose()
        {
            oldFile.Dispose();
            newFile.Dispose();
        }
    }
}
