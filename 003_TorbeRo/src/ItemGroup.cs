using System;
using System.Collections.Generic;
using TorbeRo.Backup.Engine.WindowsServer;

/// <summary>
/// One system image: the files as they stood at its time (the latest version of each up to then);
/// the differential part is what was stored at that time.
/// </summary>
public class ItemGroup : BackupContext2
{
    private readonly SystemImageBackupKinds kind;
    private readonly DateTime date;
    private long total, differential;

    public ItemGroup(BackupContext context, string folder, SystemImageBackupKinds kind, DateTime date, List<FileVersion> versions) : base(context, folder)
    {
        this.kind = kind;
        this.date = date;
        HashSet<string> counted = new HashSet<string>();
        foreach (FileVersion version in versions)
        {
            // Newest first, so the first version up to the image's time of each file is the one it holds.
            if (version.ModifiedUtc <= date && counted.Add(version.HistoryPath))
            {
                total += version.CompressedSize;
                differential += version.ModifiedUtc == date ? version.CompressedSize : 0;
            }
        }
    }

    public DateTime GetDate() { return date; }
    public long GetTotalSize() { return total; }
    public long GetDifferentialSize() { return differential; }
    public long GetSystemStateSize() { return kind == SystemImageBackupKinds.OSDriverOnly ? total : 0; }
    public SystemImageBackupKinds GetImageKind() { return kind; }
    public SystemImageBackupKinds GetKind() { return GetImageKind(); }
}
