using System;

/// <summary>
/// One stored version of an Exchange database file.
/// </summary>
public class StorageItem : BackupContext2
{
    private readonly FileVersion version;

    public StorageItem(BackupContext context, FileVersion version) : base(context, version.HistoryPath)
    {
        this.version = version;
    }

    /// <summary>
    /// The item serves as its own database context.
    /// </summary>
    public BackupContext2 Database { get { return this; } }
    public DateTime Date { get { return version.ModifiedUtc; } }
    public long Size { get { return version.CompressedSize; } }
    /// <summary>
    /// Falls back to the stored size when the original size was never set.
    /// </summary>
    public long OriginalSize { get { return version.OriginalSize ?? version.CompressedSize; } }
    public bool IsCompressed { get { return version.IsCompressed; } }
    /// <summary>
    /// A null IsEncrypted counts as not encrypted.
    /// </summary>
    public bool IsEncrypted { get { return version.IsEncrypted == true; } }
}
