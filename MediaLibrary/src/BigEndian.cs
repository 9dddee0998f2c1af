/*
 * Converts 16- and 32-bit values to and from big-endian order, most significant byte first, at a
 * given offset in a byte array.
 */
namespace MediaLibrary
{
    /// <summary>
    /// Network byte order reads and writes of the RTP and RTCP headers.
    /// </summary>
    static class BigEndian
    {
        public static void WriteUInt32(byte[] buffer, int offset, uint value)
        {
            // For example, 0x01020304 is stored as the bytes 01, 02, 03, 04.
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        public static ushort ReadUInt16(byte[] buffer, int offset)
        {
            return (ushort)((buffer[offset] << 8) | buffer[offset + 1]);
        }

        public static uint ReadUInt32(byte[] buffer, int offset)
        {
            return (uint)((buffer[offset] << 24) | (buffer[offset + 1] << 16) | (buffer[offset + 2] << 8) | buffer[offset + 3]);
        }
    }
}
