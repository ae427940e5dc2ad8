using System;
using TorbeRo.Backup.Engine.Plan;

/// <summary>
/// One stored database backup file; its kind comes from the file's extension (".dif" differential,
/// ".trn" transaction log, anything else full).
/// </summary>
public class BackupItem : BackupContext2
{
    private readonly FileVersion version;

    public BackupItem(BackupContext context, FileVersion version) : base(context, version.HistoryPath)
    {
        this.version = version;
    }

    public BackupType BackupType
    {
        get
        {
            string name = Name.ToLowerInvariant();
            return name.EndsWith(".dif", StringComparison.Ordinal) ? BackupType.Differential : name.EndsWith(".trn", StringComparison.Ordinal) ? BackupType.TransactionLog : BackupType.Full;
        }
    }

    public new BackupType a() { return BackupType; }
    public DateTime Date { get { return version.ModifiedUtc; } }
    public long Size { get { return version.CompressedSize; } }
    public bool IsCompressed { get { return version.IsCompressed; } }
    public bool IsEncrypted { get { return version.IsEncrypted == true; } }
}
