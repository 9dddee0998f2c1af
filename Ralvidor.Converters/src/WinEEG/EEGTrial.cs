/*
 * Lays out an 8-byte trial record of four 16-bit fields: type, label, length and a fourth field at
 * offset 6.
 */
using System;
using System.Runtime.InteropServices;

namespace Ralvidor.Converters.WinEEG
{
    [StructLayout(LayoutKind.Explicit, Size = 8, Pack = 4)]
    public unsafe struct EEGTrial
    {
        [FieldOffset(0)]  public Int16 TrialType;

        [FieldOffset(2)]  public Int16 TrialLabel;

        [FieldOffset(4)]  public Int16 Length;
        [FieldOffset(6)]  public Int16 NeuroscanThing;
    }
}
