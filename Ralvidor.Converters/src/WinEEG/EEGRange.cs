/*
 * Lays out a 32-byte range record, padded by 18 reserved bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace Ralvidor.Converters.WinEEG
{
    [StructLayout(LayoutKind.Explicit, Size = 32, Pack = 4)]
    public unsafe struct EEGRange
    {
        [FieldOffset(0)]  public Int16 Type;

        /// <summary>
        /// StartTime at offset 2 is not 4-byte aligned; explicit offsets override Pack.
        /// </summary>
        [FieldOffset(2)]  public Int32 StartTime;
        [FieldOffset(6)]  public Int32 Duration;

        [FieldOffset(10)]  public Int16 ActiveElectrode;
        [FieldOffset(12)]  public Int16 Referent;
        [FieldOffset(14)]  public fixed byte Reserved[18];
    }
}
