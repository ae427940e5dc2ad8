using System.Collections.Generic;

/// <summary>
/// A backed-up file: its stored versions, newest first.
/// </summary>
public class BackupVersion2 : BackupContext2
{
    private readonly List<FileVersion> versions;

    public BackupVersion2(BackupContext context, string historyPath, List<FileVersion> versions) : base(context, historyPath)
    {
        this.versions = versions;
        // Each version points back to this file, so FileVersion.GetFile returns the object holding
        // it.
        versions.ForEach(v => v.File = this);
    }

    /// <summary>
    /// Null for an empty list, otherwise the first entry.
    /// </summary>
    public FileVersion GetVersionInfo() { return versions.Count == 0 ? null : versions[0]; }
    public ICollection<FileVersion> GetVersions() { return versions; }
    public bool IsReadOnly() { return false; }
}
