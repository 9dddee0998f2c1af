/*
 * Lays out a 32-byte mark that matches the first offsets of EEGRange. Top and Height replace the
 * electrode fields, and Info fills the last 18 bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace Ralvidor.Converters.WinHRV
{
    [StructLayout(LayoutKind.Explicit, Size = 32, Pack = 4)]
    public unsafe struct HRVMark
    {
        [FieldOffset(0)]  public Int16 Type;
        [FieldOffset(2)]  public Int32 StartTime;
        [FieldOffset(6)]  public Int32 Duration;
        [FieldOffset(10)]  public Int16 Top;
        [FieldOffset(12)]  public Int16 Height;

        [FieldOffset(14)]  public fixed byte Info[18];
    }
}
