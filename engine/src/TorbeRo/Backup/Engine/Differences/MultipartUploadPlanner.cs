using System;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// Splits a file into the parts of a block-level (multipart) upload and reports each part, marked changed
    /// when it holds one of the changed pages. The part size is the cloud's part size (or the chunk size), kept
    /// within the part size limits, grown so the file needs at most MaxUploadPartCount parts, and made a whole
    /// number of checksum pages.
    /// </summary>
    public class MultipartUploadPlanner
    {
        public int MaxUploadPartCount { get; set; }
        public long MaxUploadPartSize { get; set; }
        public long MinUploadPartSize { get; set; }
        public int ChecksumPageSize { get; set; }
        public long DefaultInCloudPartSize { get; set; }
        public long ChunkSize { get; set; }
        public long FileSize { get; set; }
        public uint[] DifferentialPageIndexes { get; set; }

        public event EventHandler<ItemCheckedEventArgs> DataReady;

        public long GetPartSize()
        {
            long size = DefaultInCloudPartSize > 0 ? DefaultInCloudPartSize : ChunkSize;
            size = Math.Max(MinUploadPartSize, Math.Min(MaxUploadPartSize > 0 ? MaxUploadPartSize : size, size));
            if (MaxUploadPartCount > 0)
            {
                size = Math.Max(size, (FileSize + MaxUploadPartCount - 1) / MaxUploadPartCount);
            }
            return Math.Max(ChecksumPageSize, (size + ChecksumPageSize - 1) / ChecksumPageSize * ChecksumPageSize);
        }

        public void UploadFile(CancelableOperation operation)
        {
            long partSize = GetPartSize();
            for (long offset = 0; offset < FileSize && !operation.IsCancelled; offset += partSize)
            {
                RemoteItem part = new RemoteItem { Offset = offset, Length = Math.Min(partSize, FileSize - offset) };
                foreach (uint page in DifferentialPageIndexes)
                {
                    long start = (long)page * ChecksumPageSize;
                    part.IsChanged |= start >= offset && start < offset + part.Length;
                }
                if (DataReady != null)
                {
                    DataReady(this, new ItemCheckedEventArgs(part));
                }
            }
        }
    }
}
