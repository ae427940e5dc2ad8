using System;

/// <summary>
/// One stored version as the storage browser shows it: the object under Key.
/// </summary>
public class FileVersion
{
    public FileVersion(string key, string historyPath, DateTime modifiedUtc, long size, bool compressed, bool encrypted)
    {
        Key = key;
        HistoryPath = historyPath;
        ModifiedUtc = modifiedUtc;
        // The size passed in is the stored, compressed size. OriginalSize is set separately and
        // may stay null.
        CompressedSize = size;
        IsCompressed = compressed;
        IsEncrypted = encrypted;
    }

    public string Key { get; private set; }
    public string HistoryPath { get; private set; }
    public DateTime ModifiedUtc { get; private set; }
    public long CompressedSize { get; private set; }
    public long? OriginalSize { get; set; }
    public bool IsCompressed { get; private set; }
    /// <summary>
    /// Nullable, yet the constructor always sets it, so it is never null in this class.
    /// </summary>
    public bool? IsEncrypted { get; private set; }
    public bool IsDifferential { get; set; }
    public BackupVersion2 File { get; set; }

    /// <summary>
    /// Converted to local time for display. A value whose Kind is already Local comes back
    /// unchanged.
    /// </summary>
    public DateTime GetDate() { return ModifiedUtc.ToLocalTime(); }
    public BackupVersion2 GetFile() { return File; }
}
