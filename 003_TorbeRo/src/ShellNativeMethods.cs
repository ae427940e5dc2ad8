/*
 * Declares Win32 interop for looking up shell information about a file and for releasing icons.
 * SHGetFileInfo fills a ShellFileInfo passed by reference, and the IconFlags and FileAttribute
 * values passed with the path select what it returns. When an icon comes back in Icon, the caller
 * owns that handle and releases it with DestroyIcon. The flag enums supply the raw bit values that
 * the native calls expect.
 */
using System;
using System.Runtime.InteropServices;

public static class ShellNativeMethods
{
    /// <summary>
    /// Equals the fixed DisplayName buffer length declared in ShellFileInfo.
    /// </summary>
    public const int MaxPath = 260;

    /// <summary>
    /// fileInfoSize is the marshaled byte size of ShellFileInfo, and CharSet.Auto selects the same
    /// character width as the struct so the strings line up.
    /// </summary>
    [DllImport("shell32", EntryPoint = "SHGetFileInfo", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern IntPtr SHGetFileInfo(string path, FileAttribute fileAttributes, ref ShellFileInfo fileInfo, int fileInfoSize, IconFlags flags);

    /// <summary>
    /// Returns false on failure, and SetLastError keeps the Win32 error code for
    /// Marshal.GetLastWin32Error.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "DestroyIcon", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
    public static extern bool DestroyIcon(IntPtr iconHandle);

    /// <summary>
    /// Sequential layout keeps the fields at the native offsets, and both strings are inline
    /// fixed-size character buffers, not pointers.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct ShellFileInfo
    {
        public IntPtr Icon;
        public int IconIndex;
        public ShellAttributes Attributes;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string DisplayName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string TypeName;
    }

    [Flags]
    public enum ShellAttributes : uint
    {
        /// <summary>
        /// Several names share one value (Bit22, Bit22Alias and Bit22Second, and Bit31 and
        /// Bit31Alias), which a Flags enum allows.
        /// </summary>
        Bit27 = 134217728u,
        Bit0 = 1u,
        Bit5 = 32u,
        Bit2 = 4u,
        Bit22 = 4194304u,
        Bit1 = 2u,
        Bit4 = 16u,
        /// <summary>
        /// 375 combines bits 0, 1, 2, 4, 5, 6 and 8 (1+2+4+16+32+64+256).
        /// </summary>
        Composite375 = 375u,
        Bit26 = 67108864u,
        Bit31 = 2147483648u,
        /// <summary>
        /// 1032192 combines bits 14 through 19 (16384 up to 524288).
        /// </summary>
        Composite1032192 = 1032192u,
        Bit8 = 256u,
        Bit13Alias = 8192u,
        Bit28 = 268435456u,
        Bit30 = 1073741824u,
        Bit29 = 536870912u,
        Bit15 = 32768u,
        Bit6 = 64u,
        Bit22Alias = 4194304u,
        Bit31Alias = 2147483648u,
        Bit19 = 524288u,
        Bit14 = 16384u,
        Bit16 = 65536u,
        Bit21 = 2097152u,
        Bit20 = 1048576u,
        Bit18 = 262144u,
        Bit25 = 33554432u,
        Bit17 = 131072u,
        Bit3 = 8u,
        Bit23 = 8388608u,
        Composite1891958792 = 1891958792u,
        Bit22Second = 4194304u,
        Bit24 = 16777216u,
    }

    [Flags]
    public enum IconFlags : uint
    {
        Bit5 = 32u,
        Bit17Alias = 131072u,
        Bit11 = 2048u,
        Bit9 = 512u,
        Bit13 = 8192u,
        Bit8 = 256u,
        Bit12 = 4096u,
        None = 0u,
        Bit15 = 32768u,
        Bit1 = 2u,
        Bit6 = 64u,
        Bit3 = 8u,
        Bit16 = 65536u,
        Bit2 = 4u,
        Bit0 = 1u,
        Bit14 = 16384u,
        Bit10 = 1024u,
        Bit4 = 16u,
    }

    [Flags]
    public enum FileAttribute : int
    {
        ReadOnly = 1,
        Hidden = 2,
        System = 4,
        Directory = 16,
        Archive = 32,
        Device = 64,
        Normal = 128,
        Temporary = 256,
        SparseFile = 512,
        ReparsePoint = 1024,
        Compressed = 2048,
        Offline = 4096,
        NotContentIndexed = 8192,
        Encrypted = 16384,
    }
}
