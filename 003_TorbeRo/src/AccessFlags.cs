using System;

[Flags]
internal enum AccessFlags : int
{
    None = 0,
    Read = 1,
    Write = 2,
    /// <summary>
    /// ReadWrite is Read | Write. Test with HasFlag or a mask, not equality.
    /// </summary>
    ReadWrite = 3,
    Execute = 4,
    Delete = 8,
}
