/*
 * Turns RTP packets carrying H.265 payloads into Annex-B style MediaPackets, and builds the
 * decoder context from the SDP fmtp parameter sets. CreateContext parses sprop-vps, sprop-sps and
 * sprop-pps from the description, then GetExtraData base64-decodes them into a start-code-prefixed
 * blob used as PrivData. Process is called once per RTP packet in arrival order. When the RTP
 * timestamp changes it first calls FinalizeBuffer, and only then writes this packet's NAL units,
 * each behind a four-byte start code, into the inherited packetBuffer. The sequence and timestamp
 * fields carry state from one call to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MediaLibraryContracts;
using MediaLibrary.Common;

namespace MediaLibrary
{
    public class H265PayloadHandler : RtpPayloadHandler
    {
        /// <summary>
        /// These hold the base64 parameter sets taken from the fmtp line. A later parse whose fmtp
        /// lacks a key keeps the earlier value, since the fields are assigned only when the key is
        /// found.
        /// </summary>
        public string SpropVps = "";

        public string SpropSps = string.Empty;
        public string SpropPps = string.Empty;

        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        private ushort lastSequence;
        /// <summary>
        /// uint.MaxValue marks "no timestamp seen yet". The field is a long so that the marker and
        /// every uint timestamp can be compared directly.
        /// </summary>
        private long lastTimestamp = uint.MaxValue;
        /// <summary>
        /// Accumulates the signed differences between successive distinct timestamps, starting at
        /// zero with the first timestamp seen.
        /// </summary>
        private long unwrappedTimestamp;

        public override MediaContext CreateContext(MediaDescription Description)
        {
            var sampleRate = Description.GetSampleRate();
            var framerate = Description.GetFramrate();

            if (ParseH265Description(Description))
            {
                // Only non-empty sets are joined, with commas that GetExtraData splits on again.
                // For example, VPS and SPS present with PPS empty gives "vps,sps", which becomes
                // two prefixed units. If all three are empty, GetExtraData returns null and the
                // exception below is thrown.
                var extraData = GetExtraData(string.Join(",", new[] { SpropVps, SpropSps, SpropPps }.Where(s => !string.IsNullOrEmpty(s))));
                if (extraData == null)
                {
                    throw new Exception("Invalid extra data.");
                }

                int startCodeLen = 0;

                // The blob must begin with a three- or four-byte Annex-B start code; any other
                // prefix is rejected.
                if (extraData[0] == 0 && extraData[1] == 0 && extraData[2] == 1)
                {
                    startCodeLen += 3;
                }
                else if (extraData[0] == 0 && extraData[1] == 0 && extraData[2] == 0 && extraData[3] == 1)
                {
                    startCodeLen += 4;
                }
                else
                {
                    throw new Exception("Invalid extra data format");
                }

                // Width and height stay zero because the parameter sets are not parsed for them
                // here.
                int width = 0;
                int height = 0;
                var VideoCtx = new VideoContext()
                {
                    CodecId = CodecId.H265,
                    ClockRate = sampleRate,
                    FrameRate = framerate,
                    PrivData = extraData,
                    Width = width,
                    Height = height
                };
                return VideoCtx;
            }
            return null;
        }

        /// <summary>
        /// Splits the fmtp value on ';' and, for each segment, takes the text after any sprop key,
        /// matched case-insensitively, up to the end of that segment. For example, the segment "
        /// sprop-sps=Y " yields "Y" after Trim. The method always returns true, but a sprop-pps key
        /// with an empty value throws.
        /// </summary>
        private bool ParseH265Description(MediaDescription Description)
        {
            string[] FormatParams;
            if (Description.Attributes.ContainsKey("fmtp"))
            {
                var format = Description.Attributes["fmtp"];
                logger.Debug("fmtp: " + format);

                if (!string.IsNullOrEmpty(format))
                {
                    FormatParams = format.Split(';');
                    if (FormatParams.Length > 0)
                    {
                        foreach (var s in FormatParams)
                        {
                            logger.Debug(s);
                            var idx = s.IndexOf("sprop-vps=", 0, StringComparison.CurrentCultureIgnoreCase);
                            if (idx >= 0)
                            {
                                SpropVps = s.Substring(idx + "sprop-vps=".Length).Trim();
                            }

                            idx = s.IndexOf("sprop-sps=", 0, StringComparison.CurrentCultureIgnoreCase);
                            if (idx >= 0)
                            {
                                SpropSps = s.Substring(idx + "sprop-sps=".Length).Trim();
                            }

                            idx = s.IndexOf("sprop-pps=", 0, StringComparison.CurrentCultureIgnoreCase);
                            if (idx >= 0)
                            {
                                SpropPps = s.Substring(idx + "sprop-pps=".Length).Trim();
                                if (string.IsNullOrEmpty(SpropPps)) { throw new Exception("Missing sprop-parameter-sets"); };
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns a frame only for a packet whose timestamp differs from the previous one, and
        /// null otherwise. A null packet or an empty payload returns null without changing any
        /// state.
        /// </summary>
        public unsafe override MediaPacket Process(RtpPacket rtp, double arrival)
        {
            MediaPacket frame = null;
            if (rtp == null)
                return null;

            int payloadLength = rtp.PayloadLength;
            if (payloadLength == 0)
                return null;

            // Sequence gaps are only logged; no packet is dropped or reordered because of them.
            if (rtp.Sequence != lastSequence + 1)
                logger.Debug("Bad sequence " + lastSequence + " != " + rtp.Sequence);
            lastSequence = rtp.Sequence;
          
            bool timestampInc = false;
            uint timestamp = rtp.Timestamp;
            // A timestamp equal to uint.MaxValue is ignored because it matches the "none" marker.
            // Example: a previous timestamp of 9000 followed by 12000 adds 3000 to
            // unwrappedTimestamp.
            if (timestamp != uint.MaxValue && timestamp != lastTimestamp)
            {
                if (lastTimestamp != uint.MaxValue)
                {
                    long diff = (long)timestamp - lastTimestamp;
                    unwrappedTimestamp += diff;
                }
                lastTimestamp = timestamp;
                timestampInc = true;
            }
            
            if (timestampInc)
            {
                // FinalizeBuffer runs before this packet's units are added to packetBuffer, so its
                // result cannot include them.
                frame = FinalizeBuffer();
            }

            // Caps growth when the timestamp never changes: once more than 4096 packets have piled
            // up, they are discarded and this RTP packet is dropped too.
            if (this.packetBuffer.Count > 4096)
            {
                logger.Error("No valid timestamp received; drop buffer");
                this.packetBuffer.Clear();
                return null;
            }

            // The H.265 payload header needs two bytes. A shorter payload is skipped, but any
            // frame finalized above is still returned.
            if (payloadLength < 2)
            {
                logger.Debug("Payload too short for NAL unit header: " + payloadLength);
                return frame;
            }

            int startCodeLen = 4;
            unsafe            
            {                
                // The 00 00 00 01 start code is written in front of every unit emitted below.
                byte* startCode = stackalloc byte[startCodeLen];
                startCode[0] = 0;
                *(sbyte*)(startCode + 1) = 0;
                *(sbyte*)(startCode + 2) = 0;
                *(sbyte*)(startCode + 3) = 1;

                byte nalUnitHeader0 = *(byte*)((IntPtr)rtp.Payload + 0);
                byte nalUnitHeader1 = *(byte*)((IntPtr)rtp.Payload + 1);

                // The type is bits 1 to 6 of the first header byte. For example, 0x40 gives 32 and
                // 0x62 gives 49, which marks a fragmentation unit.
                byte nalUnitType = (byte)((nalUnitHeader0 >> 1) & 0x3f);

                // Types 0 to 47 are complete NAL units, copied with their two-byte header intact.
                // Types 19 and 20, the IDR pictures, get packet flag 1.
                if (nalUnitType < 48)
                {
                    //Single NAL Unit Packet
                    int size = startCodeLen + rtp.PayloadLength;
                    var packet = new MediaPacket(size, rtp.Timestamp, nalUnitType == 19 || nalUnitType == 20 ? 1 : 0, arrival);
                    
                    int offset = 0;
                    NativeMethods.CopyMemory(packet.data + offset, (IntPtr)startCode, startCodeLen);

                    offset += startCodeLen;
                    NativeMethods.CopyMemory(packet.data + startCodeLen, rtp.Payload, rtp.PayloadLength);
                    offset += rtp.PayloadLength;

                    packetBuffer.Add(packet);
                    
                }
                else if (nalUnitType == 48)
                {
                    //Aggregation Packets (APs)
                    int pos = 2;
                    // Each aggregated unit is a 16-bit big-endian size followed by the unit
                    // itself, and pos starts past the two-byte AP header. For example, the bytes
                    // 00 05 followed by five unit bytes emit one packet of 4 + 5 = 9 bytes. A zero
                    // size, or a size that runs past the payload, stops parsing, and units already
                    // added are kept.
                    while (pos + 2 <= payloadLength)
                    {
                        int nalSize = (*(byte*)(rtp.Payload + pos) << 8) | *(byte*)(rtp.Payload + pos + 1);
                        pos += 2;
                        if (nalSize == 0 || pos + nalSize > payloadLength)
                            break;
                        // The IDR flag is taken from each inner unit's own header, not from the AP
                        // header.
                        byte apNalType = (byte)((*(byte*)(rtp.Payload + pos) >> 1) & 0x3f);
                        int apFlag = apNalType == 19 || apNalType == 20 ? 1 : 0;
                        var packet = new MediaPacket(startCodeLen + nalSize, rtp.Timestamp, apFlag, arrival);
                        NativeMethods.CopyMemory(packet.data, (IntPtr)startCode, startCodeLen);
                        NativeMethods.CopyMemory(packet.data + startCodeLen, rtp.Payload + pos, nalSize);
                        packetBuffer.Add(packet);
                        pos += nalSize;
                    }
                }
                else if (nalUnitType == 49)
                {
                    //Fragmentation Units (FUs)
                    if (payloadLength > 2)
                    {                        
                        byte fuHeader = *(byte*)((IntPtr)rtp.Payload + 2);

                        // FU header layout: bit 7 marks the first fragment, bit 6 the last, and
                        // the low six bits give the original NAL type.
                        bool fuStartFlag = ((fuHeader & 0x80) != 0);
                        bool fuEndFlag = ((fuHeader & 0x40) != 0);
                        byte fuType = (byte)(fuHeader & 0x3F);

                        // Skips the two-byte payload header and the one-byte FU header.
                        rtp.Payload += 3;
                        payloadLength -= 3;
                        int packetFlag = fuType == 19 || fuType == 20 ? 1 : 0;
                        // The first fragment also gets the start code and a rebuilt two-byte NAL
                        // header, so 100 fragment bytes become 106. Later fragments are raw
                        // continuation bytes that follow it in packetBuffer.
                        int nFrameSize = fuStartFlag ? payloadLength + startCodeLen + 2 : payloadLength;
                        var packet = new MediaPacket(nFrameSize, rtp.Timestamp, packetFlag, arrival);

                        int offset = 0;
                        if (fuStartFlag)
                        {                            
                            NativeMethods.CopyMemory(packet.data + offset, (IntPtr)startCode, startCodeLen);

                            offset += startCodeLen;                                                        
                            // Keeps the F bit and the top layer-ID bit (mask 0x81) from the
                            // payload header and inserts the original type into bits 1 to 6. For
                            // example, 0x62 with fuType 19 gives 0x00 | 0x26 = 0x26. The second
                            // header byte is copied unchanged.
                            byte newNalUnitHeader0 = (byte)((nalUnitHeader0 & 0x81) | (fuType << 1));

                            *(byte*)((IntPtr)(packet.data + offset)) = newNalUnitHeader0;

                            offset += 1;
                            *(byte*)((IntPtr)(packet.data + offset)) = nalUnitHeader1;

                            offset += 1;                            
                        }

                        NativeMethods.CopyMemory(packet.data + offset, rtp.Payload, payloadLength);
                        offset += payloadLength;
                        packetBuffer.Add(packet);
                    }
                }
                else
                {
                    // Types 50 and above throw rather than being skipped, so the caller sees an
                    // exception for such a packet.
                    throw new InvalidOperationException("Currently not supported unit type " + nalUnitType);
                }
            }

            return frame;
        }

        /// <summary>
        /// Gives each comma-separated base64 set a 00 00 01 prefix, so "A,B" becomes 00 00 01, then
        /// decode(A), then 00 00 01, then decode(B). Invalid base64 makes Convert.FromBase64String
        /// throw a FormatException.
        /// </summary>
        public byte[] GetExtraData(string sprop)
        {
            if (string.IsNullOrEmpty(sprop)) return null;
            
            List<byte> byteList = new List<byte>();

            //three byte start mark
            byte[] mark = new byte[3] {0, 0, 1};
            foreach (string setting in sprop.Split(','))
            {
                byteList.AddRange(mark);
                byteList.AddRange(Convert.FromBase64String(setting));
            }

            return  byteList.ToArray();
        }
    }
}
