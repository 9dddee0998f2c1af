/*
 * Lays out a 32-byte record: a 32-bit start time, a 16-bit name length, then a 26-byte name
 * buffer.
 */
using System;
using System.Runtime.InteropServices;

namespace Ralvidor.Converters.WinEEG
{
    [StructLayout(LayoutKind.Explicit, Size = 32, Pack = 4)]
    public unsafe struct EEGProbe
    {
        [FieldOffset(0)]  public Int32 StartTime;
        [FieldOffset(4)]  public Int16 NameLength;
        [FieldOffset(6)]  public fixed byte Name[26];
    }
}
