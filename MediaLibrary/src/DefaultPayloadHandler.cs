/*
 * Fallback RTP payload handler that marks the media context's codec as unknown and turns each RTP
 * packet straight into one media packet.
 */
using MediaLibraryContracts;


namespace MediaLibrary
{
    class DefaultPayloadHandler : RtpPayloadHandler
    {
        public DefaultPayloadHandler()
        {            
        }
        
        public override MediaContext CreateContext(MediaDescription description)
        {
            var context = new AppContext();
            context.CodecId = CodecId.UNKNOWN;
            return context;
        }

        /// <summary>
        /// Does not use the inherited packet buffer, so each RTP packet is emitted on its own
        /// without reassembly.
        /// </summary>
        public override MediaPacket Process(RtpPacket packet, double arrival)
        {
            return new MediaPacket(packet.Payload, packet.PayloadLength, packet.Timestamp, 1, arrival);
        }       
    }
}
