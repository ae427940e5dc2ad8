using System;
using System.Collections.Generic;
using System.IO;
using TorbeRo.Backup.Engine.Cloud;
using TorbeRo.Backup.Engine.PlanHistory;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// A differential version of a file: the pages that differ from its full version. Before it is packed it holds
    /// the full version's history path and modification time (UTC ticks), the file's length, the page size, the number of pages and
    /// then each page: its index, its length and its bytes.
    /// </summary>
    public static class DifferentialVersion
    {
        /// <summary>
        /// Writes the pages of the file that differ from fullCopy (the content of the full version) into a new
        /// temporary file and returns its name; pages gets their indexes.
        /// </summary>
        public static string Write(string fullCopy, FileVersion full, string file, int pageSize, List<uint> pages)
        {
            using (DifferenceScanner scanner = new DifferenceScanner(fullCopy, file, pageSize))
            {
                pageSize = scanner.PageSize;
                for (List<PageDifference> chunk = scanner.CalculateDifferentialPartsList(); chunk.Count > 0; chunk = scanner.CalculateDifferentialPartsList())
                {
                    chunk.ForEach(page => pages.Add(page.PageIndex));
                }
            }
            string written = Path.GetTempFileName();
            using (FileStream source = System.IO.File.OpenRead(file))
            using (BinaryWriter writer = new BinaryWriter(System.IO.File.Create(written)))
            {
                writer.Write(full.HistoryPath);
                writer.Write(full.ModifyDateUTC.Ticks);
                writer.Write(source.Length);
                writer.Write(pageSize);
                writer.Write(pages.Count);
                byte[] page = new byte[pageSize];
                foreach (uint index in pages)
                {
                    source.Position = (long)index * pageSize;
                    int length = 0, read;
                    while (length < pageSize && (read = source.Read(page, length, pageSize - length)) > 0)
                    {
                        length += read;
                    }
                    writer.Write(index);
                    writer.Write(length);
                    writer.Write(page, 0, length);
                }
            }
            return written;
        }

        /// <summary>
        /// Writes the content of a stored version into target: its object unpacked, and for a differential version
        /// its full version with the pages put in. Gives the bytes fetched from the storage.
        /// </summary>
        public static long Fetch(FileVersion version, string password, string target)
        {
            UsageSnapshot account = new UsageSnapshot(EngineSettings.Instance.GetAccountByID(version.AccountID));
            string fetched = Path.GetTempFileName();
            try
            {
                account.Storage.Get(version.Key, fetched);
                long size = new FileInfo(fetched).Length;
                StoredObjectFormat.Unpack(fetched, target, version.IsCompressed, version.IsEncrypted, password);
                if (!StoredObjectFormat.IsDifferential(version.Key))
                {
                    return size;
                }
                System.IO.File.Copy(target, fetched, true);
                using (BinaryReader reader = new BinaryReader(System.IO.File.OpenRead(fetched)))
                {
                    string fullPath = reader.ReadString();
                    long fullTicks = reader.ReadInt64();
                    FileVersion full = account.FindFile(fullPath)?.Versions.Find(v => v.ModifyDateUTC.Ticks == fullTicks && !StoredObjectFormat.IsDifferential(v.Key));
                    if (full == null)
                    {
                        throw new FileNotFoundException("The full version of a differential version is not in the storage.", version.HistoryPath);
                    }
                    size += Fetch(full, password, target);
                    using (FileStream output = new FileStream(target, FileMode.Open, FileAccess.Write))
                    {
                        output.SetLength(reader.ReadInt64());
                        int pageSize = reader.ReadInt32();
                        for (int count = reader.ReadInt32(); count > 0; count--)
                        {
                            output.Position = (long)reader.ReadUInt32() * pageSize;
                            byte[] page = reader.ReadBytes(reader.ReadInt32());
                            output.Write(page, 0, page.Length);
                        }
                    }
                }
                return size;
            }
            finally
            {
                System.IO.File.Delete(fetched);
            }
        }
    }
}
