/*
 * Describes a 480-byte header as fixed byte buffers at explicit offsets, so the struct can be
 * overlaid on a raw header block; reading the buffers needs an unsafe context. Even counts and
 * frequencies are raw bytes, not integers, so callers must convert them.
 */
using System.Runtime.InteropServices;

namespace Ralvidor.Converters.REC
{
    /// <summary>
    /// The offsets leave no gaps: each field starts where the one before ends, and ElectrodesInfo
    /// ends at 400 + 80 = 480, the declared Size.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 480, Pack = 4)]
    public unsafe struct RECHeader
    {
        [FieldOffset(0)]
        public fixed byte QR[10];
        [FieldOffset(10)]
        public fixed byte UserName[8];
        [FieldOffset(18)]
        public fixed byte NeuroQUO[16];
        [FieldOffset(34)]
        public fixed byte Date[12];
        [FieldOffset(46)]
        public fixed byte Weekday[10];
        [FieldOffset(56)]
        public fixed byte Time[8];
        [FieldOffset(64)]
        public fixed byte Reserved[16];
        [FieldOffset(80)]
        public fixed byte PatientInformation[80];
        [FieldOffset(160)]
        public fixed byte FileLength[12];
        [FieldOffset(172)]
        public fixed byte ChannelsCount[4];
        [FieldOffset(176)]
        public fixed byte SamplingFrequency[8];
        [FieldOffset(184)]
        public fixed byte DigitalMaximum[8];
        [FieldOffset(192)]
        public fixed byte DigitalMinimum[8];
        [FieldOffset(200)]
        public fixed byte MontageName[10];
        [FieldOffset(210)]
        public fixed byte FileName[190];
        [FieldOffset(400)]
        public fixed byte ElectrodesInfo[80];
    }
}
