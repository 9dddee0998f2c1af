/*
 * Shared RTP and RTCP constants: protocol version, no-timestamp marker, minimum and maximum packet
 * lengths, RTCP header check mask and value, and an SDES limit.
 */
using System;

namespace MediaLibrary
{
    public class RtpConst
    {
        public const int Version = 2;
        public const uint NoTimestamp = 0xFFFFFFFF;
        public const int MinRtpLength = 12;
        public const int MaxRtpLength = 8192;
        public const int RtcpValidMask = 0xE0FE;
        public const int RtcpValidValue = 0x80C8;
        public const int MaxSdes = 255;
    }
}
