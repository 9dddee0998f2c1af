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
                ClockRate = 8000,
                Channels = 1,
                CodecId = CodecId.CODEC_ID_G729,
            };
        }

        public override MediaPacket Process(RtpPacket packet, double arrival)
        {
            return new MediaPacket(packet.Payload, packet.PayloadLength, packet.Timestamp, 1, arrival, -1);
        }
    }
}
