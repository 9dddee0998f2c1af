/*
 * Constructors chain down to the one that allocates, so every packet holds a buffer of its own.
 * The payload and copy constructors then fill that buffer, and Dispose or the finalizer releases
 * it.
 */
using System;
using System.Runtime.InteropServices;

namespace MediaLibraryContracts
{
    /// <summary>
    /// One coded frame in native memory that the packet owns; a copy gets its own buffer, and
    /// Dispose frees it.
    /// </summary>
    public class MediaPacket : IDataPacket, IDisposable
    {
        public IntPtr data;
        public int size;
        public long timestamp;
        public long pts;
        public int flags;
        public int index;
        public double arrival;

        public MediaPacket(int size, long timestamp, int flags, double arrival, int index = 0)
        {
            // Math.Max gives a zero-size packet a one-byte buffer (size 0 allocates 1), so data
            // always points at memory this packet owns.
            this.data = Marshal.AllocHGlobal(Math.Max(size, 1));
            this.size = size;
            this.timestamp = timestamp;
            this.pts = timestamp;
            this.flags = flags;
            this.arrival = arrival;
            this.index = index;
        }

        public MediaPacket(IntPtr payload, int size, long timestamp, int flags, double arrival, int index = 0)
            : this(size, timestamp, flags, arrival, index)
        {
            CopyFrom(payload, size);
        }

        public MediaPacket(MediaPacket packet)
            : this(packet.data, packet.size, packet.timestamp, packet.flags, packet.arrival, packet.index)
        {
            // The chained constructor set pts to timestamp; this restores the source's pts, which
            // may differ from it.
            this.pts = packet.pts;
        }

        private unsafe void CopyFrom(IntPtr source, int length)
        {
            // An empty payload copies nothing, so source is never read when length is 0.
            if (length > 0)
                Buffer.MemoryCopy((void*)source, (void*)data, size, length);
        }

        public void Dispose()
        {
            if (data != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(data);
                // Zeroing data makes a repeated Dispose a no-op.
                data = IntPtr.Zero;
            }
            GC.SuppressFinalize(this);
        }

        ~MediaPacket()
        {
            if (data != IntPtr.Zero)
                Marshal.FreeHGlobal(data);
        }
    }
}
