/*
 * Lays out an 8-byte stimulus record: a 32-bit start time, a 16-bit code and 16 reserved bits.
 */
using System;
using System.Runtime.InteropServices;

namespace Ralvidor.Converters.WinEEG
{
    [StructLayout(LayoutKind.Explicit, Size = 8, Pack = 4)]
    public unsafe struct EEGStim
    {
        [FieldOffset(0)]  public Int32 StartTime;
        [FieldOffset(4)]  public Int16 Code;
        [FieldOffset(6)]  public Int16 Reserved;
    }
}
