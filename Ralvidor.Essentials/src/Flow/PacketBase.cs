using System;
using System.Runtime.InteropServices;

namespace Ralvidor.Essentials.Flow
{
    /// <summary>
    /// Base of the Flow packets: the shared header overlaid on the raw bytes. A derived packet
    /// keeps its own overlay and copies its header here in UpdateHeaderData.
    /// </summary>
    public class PacketBase
    {
        [StructLayout(LayoutKind.Explicit, Pack = 1)]
        public struct PacketBase_
        {
            [FieldOffset(0)]
            public PacketHeader_ header;
        }

        public PacketBase_ packetdata;

        public virtual void UpdateHeaderData()
        {
        }

        public virtual int GetStructureSize()
        {
            return Marshal.SizeOf(typeof(PacketBase_));
        }
    }
}
