using System.Runtime.InteropServices;

namespace Ralvidor.Essentials.Flow
{
    /// <summary>
    /// The 17-byte header every Flow packet starts with; packets copy it whole.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public unsafe struct PacketHeader_
    {
        public const int Size = 17;

        public fixed byte Contents[Size];
    }
}
