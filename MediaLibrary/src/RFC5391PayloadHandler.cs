/*
 * Handles G.711.1 streams: CreateContext ignores the description and returns a fixed mono 16 kHz
 * context, and Process wraps each RTP payload in one MediaPacket with flags 1.
 */
using MediaLibraryContracts;
using MediaLibrary;
namespace MediaLibrary
{
    public class RFC5391PayloadHandler : RtpPayloadHandler
    {
        public override MediaContext CreateContext(MediaDescription Description)
        {
            return new AudioContext()
            {
                // G.711.1 (PCMU-WB, PCMA-WB) runs on a 16 kHz RTP clock.
                ClockRate = 16000,
                Channels = 1,
                CodecId = CodecId.G711,
            };
        }

        public override MediaPacket Process(RtpPacket packet, double arrival)
        {
            return new MediaPacket(packet.Payload, packet.PayloadLength, packet.Timestamp, 1, arrival, -1);
        }
    }
}
