/*
 * Lays out a 32-byte record with the same shape as EEGProbe: start time, name length and a 26-byte
 * name.
 */
using System;
using System.Runtime.InteropServices;

namespace Ralvidor.Converters.WinHRV
{
    [StructLayout(LayoutKind.Explicit, Size = 32, Pack = 4)]
    public unsafe struct HRVFrag
    {
        [FieldOffset(0)]  public Int32 StartTime;
        [FieldOffset(4)]  public Int16 NameLength;
        [FieldOffset(6)]  public fixed byte Name[26];
    }
}
