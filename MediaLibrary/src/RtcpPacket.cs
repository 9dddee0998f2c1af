/*
 * Defines RTCP control packets that share a version, padding and length header and report their
 * packet type through an abstract property. Only the receiver report serializes itself; it writes
 * a fixed 32-byte big-endian block. A source description packet holds per-SSRC lists of typed text
 * items, and each item encodes itself as a type byte, a length byte and UTF-8 text capped at 255
 * bytes.
 */
using MediaLibraryContracts;
using System;
using System.Text;

namespace MediaLibrary
{
    public abstract class RtcpPacket : IDataPacket
    {
        public byte Version;
        public bool Padding;
        public ushort Length;

        public abstract RtcpPacketType PacketType { get; }

        public abstract byte[] GetBytes();

    }

    public class RtcpRecieverReportPacket : RtcpPacket
    {
        public uint Source_SSRC;
        public uint SSRC;
        public uint FractionLost;
        public uint ReceivedPackets;
        public uint LastSRTimestamp;
        public uint DelaySinceLastSRTimestamp;
        public uint Jitter;

        public override RtcpPacketType PacketType
        {
            get { return RtcpPacketType.ReceiverReport; }
        }

        public override byte[] GetBytes()
        {
            // One 4-byte header plus seven 4-byte fields gives 32 bytes. The length word 7 is this
            // size in words (8) minus one.
            byte[] bytes = new byte[32];
            int i = 0;
            // Written from constants, not from the Version or Padding fields: 0x80 puts 2 in the
            // top two version bits and the low bits hold a report count of 1.
            bytes[i++] = 0x80 | 0x01; // Version | ReceptionReportCount
            bytes[i++] = (byte)RtcpPacketType.ReceiverReport; // PacketType

            // Count of 4-byte words - 1
            bytes[i++] = 0x00;
            bytes[i++] = 0x07;

            // The wire order comes from these writes, not from the field declaration order; for
            // example Jitter goes before LastSRTimestamp.
            BigEndian.WriteUInt32(bytes, i, SSRC);
            i += 4;
            BigEndian.WriteUInt32(bytes, i, Source_SSRC);
            i += 4;

            BigEndian.WriteUInt32(bytes, i, FractionLost);
            i += 4;
            BigEndian.WriteUInt32(bytes, i, ReceivedPackets);
            i += 4;
            BigEndian.WriteUInt32(bytes, i, Jitter);
            i += 4;
            BigEndian.WriteUInt32(bytes, i, LastSRTimestamp);
            i += 4;
            BigEndian.WriteUInt32(bytes, i, DelaySinceLastSRTimestamp);
            i += 4;

            return bytes;
        }

    }

    public class RtcpSenderReportPacket : RtcpPacket
    {
        public byte ReceptionReportCount;
        public uint SSRC;
        public uint TimestampMSW;
        public uint TimestampLSW;
        public uint SenderPacketCount;
        public uint SenderOctetCount;

        public uint Timestamp = uint.MaxValue;
        /// <summary>
        /// long.MaxValue is widened to ulong here, so the default is 2^63-1 rather than
        /// ulong.MaxValue.
        /// </summary>
        public ulong NtpTime = long.MaxValue;

        public override RtcpPacketType PacketType
        {
            get { return RtcpPacketType.SenderReport; }
        }

        public override byte[] GetBytes()
        {
            throw new NotImplementedException();
        }

    }

    public class RtcpSourceDescriptionPacket : RtcpPacket
    {
        public RtcpSourceDescription[] Sources;

        public override RtcpPacketType PacketType
        {
            get { return RtcpPacketType.SourceDescription; }
        }

        public override byte[] GetBytes()
        {
            throw new NotImplementedException();
        }

    }
    public class RtcpSourceDescription
    {
        public uint SSRC;
        public RtcpSourceDescriptionItem[] Items;
    }
    public class RtcpSourceDescriptionItem
    {
        public RtcpSourceDescriptionType Type;
        public string Text;

        public byte[] GetBytes()
        {
            // Layout: type byte, length byte, then text. The buffer is sized by the UTF-8 byte
            // count and the length is one byte, so the text is cut at a character boundary to at
            // most 255 bytes.
            byte[] text = System.Text.Encoding.UTF8.GetBytes(Text);
            int length = Math.Min(text.Length, 255);
            // Steps back while the byte at the cut point is a UTF-8 continuation byte (10xxxxxx).
            // Example: a 3-byte character at bytes 254 to 256 makes text[255] a continuation, so
            // length drops to 254 and the whole character is left out.
            while (length < text.Length && length > 0 && (text[length] & 0xC0) == 0x80)
                length--;
            byte[] bytes = new byte[2 + length];
            int i = 0;

            bytes[i++] = (byte)Type;
            // The cast cannot truncate, because length is at most 255.
            bytes[i++] = (byte)length;
            Array.Copy(text, 0, bytes, i, length);

            return bytes;
        }

    }

    public class RtcpGoodbyePacket : RtcpPacket
    {
        public uint SSRC;
        public string Text;

        public override RtcpPacketType PacketType
        {
            get { return RtcpPacketType.Goodbye; }
        }

        public override byte[] GetBytes()
        {
            throw new NotImplementedException();
        }

    }
}
