/*
 * Builds the audio context and media packets for RTP streams carrying G.726 audio. CreateContext
 * parses the rtpmap attribute, and Process wraps each RTP payload in a MediaPacket with the
 * packet's timestamp and arrival time.
 */
using System;

using MediaLibraryContracts;

namespace MediaLibrary
{
    public class RFC3551PayloadHandler : RtpPayloadHandler
    {
        /// <summary>
        /// Only an rtpmap of exactly two space-separated parts whose encoding starts with G726 is
        /// parsed. For example, "97 G726-32/8000" gives bitrate 32 from the two characters after
        /// "G726-" and clock rate 8000 from the text after the next separator. In every other case
        /// both values stay 0, but a mono G.726 context is still returned; non-numeric fields make
        /// int.Parse throw.
        /// </summary>
        public override MediaContext CreateContext(MediaDescription Description)
        {
            int bitrate     = 0;
            int clockRate = 0;

            if (Description.Attributes.ContainsKey("rtpmap"))
            {
                var rtpmap = Description.Attributes["rtpmap"];
                if (!string.IsNullOrEmpty(rtpmap))
                {
                    var parts = rtpmap.Split(' ');

                    if (parts.Length == 2)
                    {
                        string payLoadType = parts[0].Trim();
                        var codecInfo = parts[1].Trim();

                        if (codecInfo.StartsWith("G726"))
                        {
                            var pos = "G726".Length + 1;
                            var br  = codecInfo.Substring(pos, 2);
                            pos += 3;
                            var spl = codecInfo.Substring(pos);

                            bitrate   = int.Parse(br);
                            clockRate = int.Parse(spl);
                        }
                    }
                }
            }



            var outputMediaContext = new AudioContext {
                CodecId   = CodecId.G726,
                ClockRate = clockRate,
                Channels  = 1,
                Bitrate   = bitrate
            };

            return outputMediaContext;
        }


        public override MediaPacket Process(RtpPacket packet, double arrival)
        {
            var pkt = new MediaPacket(packet.Payload, packet.PayloadLength, packet.Timestamp, 1, arrival, -1);

            return pkt;
        }
    }
}
