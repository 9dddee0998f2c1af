/*
 * Lays out an 8-byte stimulus record with the same fields and offsets as EEGStim.
 */
using System;
using System.Runtime.InteropServices;

namespace Ralvidor.Converters.WinHRV
{
    [StructLayout(LayoutKind.Explicit, Size = 8, Pack = 4)]
    public unsafe struct HRVStim
    {
        [FieldOffset(0)]  public Int32 StartTime;
        [FieldOffset(4)]  public Int16 Code;
        [FieldOffset(6)]  public Int16 Reserved;
    }
}
