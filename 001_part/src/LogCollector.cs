using System.IO;
using System.IO.Compression;
using TorbeRo.Base;

/// <summary>
/// Gathers the log files of the folder the logger writes to into one zip file.
/// </summary>
public class LogCollector
{
    public void CollectTo(string zipPath)
    {
        // Without a log file name there is no folder; the zip is still created, empty.
        string folder = string.IsNullOrEmpty(TordaFenLogger.LogFileName) ? null : Path.GetDirectoryName(Path.GetFullPath(TordaFenLogger.LogFileName));
        using (FileStream zipStream = File.Create(zipPath))
        using (ZipArchive zip = new ZipArchive(zipStream, ZipArchiveMode.Create))
        {
            if (folder == null || !Directory.Exists(folder))
            {
                return;
            }
            // Only files directly in the folder are taken; sub-folders are not.
            foreach (string file in Directory.GetFiles(folder))
            {
                using (Stream entry = zip.CreateEntry(Path.GetFileName(file)).Open())
                using (FileStream log = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    log.CopyTo(entry);
                }
            }
        }
    }
}
