using System.Runtime.InteropServices;

namespace Ralvidor.Converters.REC
{
    /// <summary>
    /// A channel description that follows the REC header: its name and the digital and physical
    /// ranges, as text fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public unsafe struct RECChannel
    {
        public fixed byte Name[4];
        public fixed byte PhysicalMinimum[8];
        public fixed byte PhysicalMaximum[8];
        public fixed byte DigitalMinimum[8];
        public fixed byte DigitalMaximum[8];
    }
}
