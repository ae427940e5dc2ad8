using System;

/// <summary>
/// A backed-up disk file of a virtual machine, as its latest version holds it.
/// </summary>
public class VirtualDisk2
{
    private readonly string title;
    private readonly FileVersion version;

    public VirtualDisk2(string title, FileVersion version)
    {
        this.title = title;
        this.version = version;
    }

    public string GetTitle() { return title; }
    public DateTime GetModifyTime() { return version.ModifiedUtc; }
    public long GetSize() { return version.CompressedSize; }
    public long GetUsedSize() { return version.OriginalSize ?? version.CompressedSize; }
    public long GetMemorySize() { return 0; }
}
