using MediaLibraryContracts;
using System;

namespace MediaLibrary
{
    /// <summary>
    /// Defines RTP packet structure
    /// </summary>
    public class RtpPacket :IDataPacket
    {
        // --- First 32-bits
        public byte Version;        // 2 bits.  Always "2" for RTP.
        public bool Padding;        // 1 bit
        public bool HasExtension;   // 1 bit
        public byte CSRCCount;      // 4 bits.
        public bool IsMarker;       // 1 bit.  
        public byte PayloadType;    // 7 bits.
        public ushort Sequence;  // 16 bits.

        // --- Second 32-bits
        public uint Timestamp = uint.MaxValue;
        public uint SSRC;           // 32 bits

        // Extension headers
        public ushort HeaderExtensionProfile;
        public ushort HeaderExtensionLength;
        public IntPtr HeaderExtension;
        // --
        public IntPtr Payload;
        public int PayloadLength;
    }
}
