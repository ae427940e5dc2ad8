/*
 * Plain struct that groups seven unsigned integer fields, one private object reference and one
 * native handle.
 */
using System;

internal struct NativeRecord
{
    internal uint Length;
    internal uint Version;
    internal uint Flags;
    internal uint Reserved;
    internal uint Size;
    internal uint Offset;
    internal uint Count;
    private object tag;
    internal IntPtr Handle;
}
