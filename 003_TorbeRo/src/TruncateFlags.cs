using System;

[Flags]
internal enum TruncateFlags : int
{
    None = 0,
    KeepStart = 1,
    KeepEnd = 2,
    /// <summary>
    /// KeepBoth is KeepStart | KeepEnd. Test with HasFlag or a mask, not equality.
    /// </summary>
    KeepBoth = 3,
    Path = 4,
    TrimSeparators = 8,
}
