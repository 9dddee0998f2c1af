/*
 * Lays out a 16-byte trial stimulus record. Unlike EEGStim, its start time is only 16 bits, and an
 * exposition time sits at offset 8 between reserved fields.
 */
using System;
using System.Runtime.InteropServices;

namespace Ralvidor.Converters.WinEEG
{
    [StructLayout(LayoutKind.Explicit, Size = 16, Pack = 4)]
    public unsafe struct EEGTrialStim
    {
        [FieldOffset(0)]  public Int16 StartTime;
        [FieldOffset(2)]  public Int16 Code;

        [FieldOffset(4)]  public Int32 Reserved;

        [FieldOffset(8)]  public Int16 ExpositionTime;
        [FieldOffset(10)]  public Int16 Reserved2;
        [FieldOffset(12)]  public Int32 Reserved3;
    }
}
