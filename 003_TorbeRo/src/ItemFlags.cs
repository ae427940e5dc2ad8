/*
 * Internal bit flags, hidden from COM, with named single bits and three combined masks.
 */
using System;
using System.Runtime.InteropServices;

[ComVisible(false)]
[Flags]
internal enum ItemFlags : int
{
    Bit0 = 1,
    Bit1 = 2,
    Bit2 = 4,
    Bit4 = 16,
    Bit10 = 1024,
    Bit12 = 4096,
    Bit13 = 8192,
    Bit14 = 16384,
    Bit15 = 32768,
    Bit16 = 65536,
    Bit17 = 131072,
    /// <summary>
    /// Mask3 is Bit0|Bit1 (1+2), Mask21 is Bit0|Bit2|Bit4 (1+4+16), and Mask23 adds Bit1 to that.
    /// </summary>
    Mask3 = 3,
    Mask21 = 21,
    Mask23 = 23,
}
