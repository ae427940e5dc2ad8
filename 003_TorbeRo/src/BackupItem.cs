using System;
using TorbeRo.Backup.Engine.Plan;

/// <summary>
/// One stored database backup file; its kind comes from the file's name ("db_Diff_time.bak" differential,
/// "db_Log_time.bak" transaction log, anything else full: BackupFileNamer).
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
            string[] parts = Name.Split('_');
            string kind = parts.Length > 2 ? parts[parts.Length - 2] : null;
            return kind == "Diff" ? BackupType.Differential : kind == "Log" ? BackupType.TransactionLog : BackupType.Full;
        }
    }

    public DateTime Date { get { return version.ModifiedUtc; } }
    public long Size { get { return version.CompressedSize; } }
    public bool IsCompressed { get { return version.IsCompressed; } }
    public bool IsEncrypted { get { return version.IsEncrypted == true; } }
}
