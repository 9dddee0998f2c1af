/*
 * Lays out an 8-byte record: a 16-bit stimulus count, a 32-bit stimulus offset at unaligned offset
 * 2, and a 16-bit length.
 */
using System;
using System.Runtime.InteropServices;

namespace Ralvidor.Converters.WinEEG
{
    [StructLayout(LayoutKind.Explicit, Size = 8, Pack = 4)]
    public unsafe struct EEGTrialType
    {
        [FieldOffset(0)]  public Int16 StimulusCount;

        [FieldOffset(2)]  public Int32 StimulusOffset;

        [FieldOffset(6)]  public Int16 Length;
    }
}
