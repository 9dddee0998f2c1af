/*
 * Turns H.264 RTP packets into Annex B style media packets and builds a video context from the SDP
 * description. CreateContext first runs ParseH264Description, which fills PacketizationMode,
 * ProfileId and SProp from the fmtp attribute. It then decodes SProp into start-code-prefixed
 * extra data with GetExtraData and reads width and height from it through the nested
 * SequenceParameterSet and H264BitStream reader. Process handles one RTP packet per call: single
 * NAL units and FU-A fragments get a four-byte start code and are appended to the inherited
 * packetBuffer. FinalizeBuffer runs once a slice NAL of type 1 to 5 or the last fragment of a NAL
 * has arrived. STAP-A, the other aggregation types and the reserved types throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MediaLibrary.Common;
using MediaLibraryContracts;

namespace MediaLibrary
{
    /// <summary>
    /// Implements RFC 3984 (H.264 Video RTP Payload Format)
    /// </summary>
    public class RFC3984PayloadHandler : RtpPayloadHandler
    {
        static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Trimmed text after profile-level-id= in the fmtp attribute; it stays empty when the key
        /// is absent, and nothing here reads it after storing it.
        /// </summary>
        public string ProfileId = string.Empty;
        /// <summary>
        /// Comma-separated base64 parameter sets taken from sprop-parameter-sets=; CreateContext
        /// turns them into extra data through GetExtraData.
        /// </summary>
        public string SProp = string.Empty;
        /// <summary>
        /// 0 – the packetization mode of the stream may be:
        ///     a)	Single NAL Unit mode (types 1-23)
        ///     b)	Non-Interleaved mode
        ///         Packet types supported:
        ///         1)  Single NAL Unit                  Yes
        ///         2)  STAP-A                           No
        ///         3)  FU_A                             Yes
        /// 1 or higher - Non-Interleaved only           Supported
        /// 2 - Interleaved only                         Not supported
        /// </summary>
        public int PacketizationMode = 0;

        ushort lastSequence;

        /// <summary>
        /// Throws when SProp gives no extra data, for example when there was no fmtp attribute or
        /// it had no sprop-parameter-sets key; width and height stay 0 when the first set is not a
        /// sequence parameter set.
        /// </summary>
        public override MediaContext CreateContext(MediaDescription Description)
        {
            var sampleRate = Description.GetSampleRate();
            var frameRate = Description.GetFramrate();
            if (ParseH264Description(Description) == true)
            {
                // GetExtraData returns null only for an empty SProp; otherwise the result begins
                // with a three-byte start code.
                var extradata = GetExtraData(SProp);
                if (extradata == null)
                    throw new Exception("Invalid extra data.");
                var offset = 0;
                // Because GetExtraData puts 00 00 01 before every set, the three-byte branch is
                // the one that matches, and offset lands on the first NAL header byte; the
                // four-byte check is never reached for that data.
                if (extradata[0] == 0 && extradata[1] == 0 && extradata[2] == 1)
                    offset += 3;
                else if (extradata[0] == 0 && extradata[1] == 0 && extradata[2] == 0 && extradata[3] == 1)
                    offset += 4;
                else throw new Exception("Invalid extra data format");
                var width = 0;
                var height = 0;
                // Only the first parameter set is inspected; when its header byte is 103 or 39 it
                // is read as a sequence parameter set.
                if (extradata[offset] == 103 || extradata[offset] == 39)
                {
                    // parse sequence parameter set
                    offset++;
                    // The reader starts one byte past the NAL header, so Parse begins at
                    // profile_idc; for data starting 00 00 01 and a header byte, offset goes from
                    // 3 to 4.
                    var sps = new SequenceParameterSet(new H264BitStream(extradata, offset));
                    width = sps.Width;
                    height = sps.Height;
                }
                // PrivData receives the whole extra data, every parameter set with its start code,
                // not only the one parsed for the size.
                return new VideoContext()
                {
                    CodecId = MediaLibraryContracts.CodecId.CODEC_ID_H264,
                    ClockRate = sampleRate,
                    FrameRate = frameRate,
                    PrivData = extradata,
                    Width = width,
                    Height = height,
                };
            }
            return null;
        }

        /// <summary>
        /// Splits fmtp on ';' and searches every piece for three keys, ignoring case; because
        /// IndexOf finds a key anywhere in a piece, a leading payload type such as "96
        /// packetization-mode=1" is tolerated, and a key repeated later overrides an earlier one.
        /// </summary>
        bool ParseH264Description(MediaDescription Description)
        {
            if (Description.Attributes.ContainsKey("fmtp") == true)
            {
                var fmtp = Description.Attributes["fmtp"];
                logger.Debug("fmtp: " + fmtp);
                if (string.IsNullOrEmpty(fmtp) == false)
                {
                    var parameters = fmtp.Split(';');
                    // in our context, fmtp has at least 1 parameter!
                    if(parameters.Length > 0)
                    {
                        foreach (var parameter in parameters)
                        {
                            logger.Debug(parameter);
                            var index = parameter.IndexOf("packetization-mode=", 0, StringComparison.CurrentCultureIgnoreCase);
                            if (index >= 0)
                            {
                                // int.TryParse writes 0 into PacketizationMode when it fails, so a
                                // non-numeric value silently resets the mode to 0.
                                if (int.TryParse(parameter.Substring(index + ("packetization-mode=".Length)).Trim(), out this.PacketizationMode) == true)
                                {
                                    logger.Debug("RTP packetization mode: " + this.PacketizationMode.ToString());
                                    // Modes 0 and 1 are accepted; any higher value, such as
                                    // interleaved mode 2, aborts parsing with an exception.
                                    if (this.PacketizationMode > 1)
                                        throw new Exception("Interleaved RTP mode is not supported, packetization mode " + this.PacketizationMode.ToString());
                                }
                            }
                            index = parameter.IndexOf("profile-level-id=", 0, StringComparison.CurrentCultureIgnoreCase);
                            if (index >= 0)
                                this.ProfileId = parameter.Substring(index + ("profile-level-id=".Length)).Trim();
                            index = parameter.IndexOf("sprop-parameter-sets=", 0, StringComparison.CurrentCultureIgnoreCase);
                            if (index >= 0)
                            {
                                // Substring takes everything after the key, so base64 '=' padding
                                // and the commas between sets are kept intact.
                                this.SProp = parameter.Substring(index + ("sprop-parameter-sets=".Length)).Trim();
                                if(string.IsNullOrEmpty(this.SProp) == true)
                                    throw new Exception("Missing sprop-parameter-sets");
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Parses a sequence parameter set in bitstream order up to vui_parameters_present_flag and
        /// stops there; only the fields needed to reach and compute the picture size matter, and
        /// several skipped values are read but not kept.
        /// </summary>
        class SequenceParameterSet
        {
            public int profile_idc;
            public int constraint_set0_flag;
            public int constraint_set1_flag;
            public int constraint_set2_flag;
            public int constraint_set3_flag;
            public int constraint_set4_flag;
            public int constraint_set5_flag;
            public int reserved_zero_2bits;
            public int level_idc;
            public int seq_parameter_set_id;

            public int chroma_format_idc;
            public int residual_colour_transform_flag;
            public int bit_depth_luma_minus8;
            public int bit_depth_chroma_minus8;
            public int qpprime_y_zero_transform_bypass_flag;
            public int seq_scaling_matrix_present_flag;
            public int seq_scaling_list_present_flag;

            public int log2_max_frame_num_minus4;
            public int pic_order_cnt_type;

            public int log2_max_pic_order_cnt_lsb_minus4;
            public int delta_pic_order_always_zero_flag;
            public int offset_for_non_ref_pic;
            public int offset_for_top_to_bottom_field;
            public int num_ref_frames_in_pic_order_cnt_cycle;

            public int max_num_ref_frames;
            public int gaps_in_frame_num_value_allowed_flag;
            public int pic_width_in_mbs_minus1;
            public int pic_height_in_map_units_minus1;
            public int frame_mbs_only_flag;
            public int mb_adaptive_frame_field_flag;
            public int direct_8x8_inference_flag;
            public int frame_cropping_flag;
            public int frame_crop_left_offset;
            public int frame_crop_right_offset;
            public int frame_crop_top_offset;
            public int frame_crop_bottom_offset;
            public int vui_parameters_present_flag;

            /// <summary>
            /// Macroblocks are 16 pixels and each crop unit counts as 2 pixels; with
            /// pic_width_in_mbs_minus1 = 119 and no cropping, 120 * 16 = 1920.
            /// </summary>
            public int Width
            {
                get { return (pic_width_in_mbs_minus1 + 1) * 16 - frame_crop_left_offset * 2 - frame_crop_right_offset * 2; }
            }

            /// <summary>
            /// When frame_mbs_only_flag is 0 the map units are field pairs, so both the height and
            /// the crop offsets double; with the flag at 1, pic_height_in_map_units_minus1 = 67 and
            /// bottom crop 4, 68 * 16 - 4 * 2 = 1080.
            /// </summary>
            public int Height
            {
                get { return (2 - frame_mbs_only_flag) * (pic_height_in_map_units_minus1 + 1) * 16 - frame_crop_top_offset * 2 * (2 - frame_mbs_only_flag) - frame_crop_bottom_offset * 2 * (2 - frame_mbs_only_flag); }
            }

            internal SequenceParameterSet(H264BitStream bitStream)
            {
                Parse(bitStream);
            }

            /// <summary>
            /// Every read moves the shared bit position, so each read must stay in the order the
            /// syntax defines; dropping or reordering one shifts every later field. Crop offsets
            /// are reset first because they are only read when the cropping bit is set.
            /// </summary>
            internal void Parse(H264BitStream bitStream)
            {
                // set default
                frame_crop_left_offset = 0;
                frame_crop_right_offset = 0;
                frame_crop_top_offset = 0;
                frame_crop_bottom_offset = 0;

                profile_idc = bitStream.ReadBits(8);

                constraint_set0_flag = bitStream.ReadBit();
                constraint_set1_flag = bitStream.ReadBit();
                constraint_set2_flag = bitStream.ReadBit();
                constraint_set3_flag = bitStream.ReadBit();
                constraint_set4_flag = bitStream.ReadBit();
                constraint_set5_flag = bitStream.ReadBit();
                reserved_zero_2bits = bitStream.ReadBits(2);

                level_idc = bitStream.ReadBits(8);

                seq_parameter_set_id = bitStream.ReadUE();

                // Only these profile_idc values carry the chroma format, bit depth and scaling
                // matrix fields; for other profiles those fields keep their previous values, 0 on
                // a new object.
                if(profile_idc ==100 || profile_idc ==110 ||profile_idc ==122 || profile_idc ==244  ||profile_idc ==44 ||
                    profile_idc ==83 ||profile_idc ==86  ||profile_idc ==118)
                {
                    chroma_format_idc = bitStream.ReadUE();
                    
                    if(chroma_format_idc == 3) {
                        residual_colour_transform_flag = bitStream.ReadBit();
                    }

                    bit_depth_luma_minus8 = bitStream.ReadUE();
                    bit_depth_chroma_minus8 = bitStream.ReadUE();
                    qpprime_y_zero_transform_bypass_flag = bitStream.ReadBit();
                    seq_scaling_matrix_present_flag = bitStream.ReadBit();
                    
                    // Scaling lists are walked only to advance the bit position; their values are
                    // discarded, and seq_scaling_list_present_flag ends up holding the flag of the
                    // last list.
                    if (seq_scaling_matrix_present_flag != 0) {
                        {
                            int i;
                            for(i=0;i<8; i++) {
                                seq_scaling_list_present_flag = bitStream.ReadBit();
                                
                                if (seq_scaling_list_present_flag != 0) {
                                    // The first six lists have 16 entries and the last two have
                                    // 64.
                                    int sizeOfScalingList = i < 6 ? 16 : 64;
                                    int nextScale = 8;
                                    int lastScale = 8;
                                    int j;
                                    for (j = 0; j < sizeOfScalingList; j++) {
                                        if (nextScale != 0) {
                                            int delta_scale = bitStream.ReadSE();
                                            // Adding 256 before the modulo keeps nextScale in 0 to
                                            // 255; with lastScale 8 and delta -8 the result is 0,
                                            // and from then on no more deltas are read for that
                                            // list.
                                            nextScale = (lastScale + delta_scale + 256) % 256;
                                        }

                                        lastScale = (nextScale == 0) ? lastScale : nextScale;
                                    }
                                }
                            }
                        }
                    }
                }

                log2_max_frame_num_minus4 = bitStream.ReadUE();
                pic_order_cnt_type = bitStream.ReadUE();
                
                // Type 0 reads one extra value and type 1 reads a block of offsets; any other type
                // adds no fields.
                if (pic_order_cnt_type == 0) {
                    log2_max_pic_order_cnt_lsb_minus4 = bitStream.ReadUE();
                }
                else if (pic_order_cnt_type == 1) {
                    delta_pic_order_always_zero_flag = bitStream.ReadBit();
                    offset_for_non_ref_pic = bitStream.ReadSE();
                    offset_for_top_to_bottom_field = bitStream.ReadSE();
                    num_ref_frames_in_pic_order_cnt_cycle = bitStream.ReadUE();
                    int i;
                    // The per-frame offsets are read only to skip them.
                    for (i = 0; i < num_ref_frames_in_pic_order_cnt_cycle; i++)
                    {
                        bitStream.ReadSE();
                    }
                }

                max_num_ref_frames = bitStream.ReadUE();
                gaps_in_frame_num_value_allowed_flag = bitStream.ReadBit();
                pic_width_in_mbs_minus1 = bitStream.ReadUE();
                pic_height_in_map_units_minus1 = bitStream.ReadUE();
                frame_mbs_only_flag = bitStream.ReadBit();

                // The field/frame adaptive bit exists only when frame_mbs_only_flag is 0; it is
                // consumed but not stored.
                if (frame_mbs_only_flag == 0)
                {
                    bitStream.ReadBit();
                }
                
                direct_8x8_inference_flag = bitStream.ReadBit();

                // This bit is the frame cropping flag; when it is 0 the four offsets keep the
                // defaults of 0 set at the top of Parse.
                if (bitStream.ReadBit() != 0) {
                    frame_crop_left_offset = bitStream.ReadUE();
                    frame_crop_right_offset = bitStream.ReadUE();
                    frame_crop_top_offset = bitStream.ReadUE();
                    frame_crop_bottom_offset = bitStream.ReadUE();
                }

                // Parsing ends here; VUI data and anything after it are not read.
                vui_parameters_present_flag = bitStream.ReadBit();
            }
        }

        class PictureParameterSet
        {
        }

        /// <summary>
        /// Reads bits most significant first from a byte array and tracks its position as a bit
        /// count; a read past the end of the array raises the runtime's index exception.
        /// </summary>
        class H264BitStream
        {
            private readonly byte[] bytes;
            int bit;

            public H264BitStream(byte[] buf, int start = 0)
            {
                // The start byte must lie inside the buffer, so an SPS header byte at the very end
                // of the extra data is rejected here.
                if (start >= buf.Length)
                    throw new ArgumentOutOfRangeException("start >= buf.Length");
                this.bytes = buf;
                this.bit = start * 8; // bit position
            }

            /// <summary>
            /// Read one bit
            /// </summary>
            /// <returns></returns>
            public int ReadBit()
            {
                int byteOffset, bitOffset;
                // With bit = 10, byteOffset is 1 and bitOffset is 3, so the byte is shifted right
                // by 5 and the third-highest bit of byte 1 is returned.
                byteOffset = this.bit / 8;
                bitOffset = (this.bit % 8) + 1;
                this.bit++;
                return (bytes[byteOffset] >> (8 - bitOffset)) & 0x1;
            }

            /// <summary>
            /// Read n bits
            /// </summary>
            /// <param name="n"></param>
            /// <returns></returns>
            public int ReadBits(int n)
            {
                int r = 0;
                for (int i = 0; i < n; i++)
                {
                    // The first bit read becomes the highest bit of the result; reading 1, 0, 1
                    // with n = 3 gives 5.
                    r |= (ReadBit() << (n - i - 1));
                }
                return r;
            }

            /// <summary>
            /// Read one unsigned exp-golomb value
            /// </summary>
            /// <returns></returns>
            public int ReadUE()
            {
                int r = 0;
                int i = 0;

                // Counts leading zero bits, at most 32, and the loop also consumes the terminating
                // 1 bit.
                while ((ReadBit() == 0) && (i < 32))
                {
                    i++;
                }

                // For the bits 0 0 1 1 0, i is 2, ReadBits(2) gives 2 and adding 3 yields 5; a
                // lone 1 bit yields 0.
                r = ReadBits(i);
                r += (1 << i) - 1;  // golomb inc
                return r;
            }

            /// <summary>
            /// Read one signed exp-golomb value
            /// </summary>
            /// <returns></returns>
            public int ReadSE()
            {
                // Maps the unsigned code to a signed value in the order 0, 1, -1, 2, -2, so codes
                // 1, 2, 3 and 4 become 1, -1, 2 and -2.
                int r = ReadUE();

                // odd number ceil( k/ 2 )
                if ((r & 0x01) != 0)
                {
                    r = (r + 1) / 2;
                }
                else
                {
                    r = -(r / 2);
                }

                return r;
            }
        }

        /// <summary>
        /// Returns null while a NAL unit or frame is still being collected and returns
        /// FinalizeBuffer's result once a slice or the last fragment is in packetBuffer.
        /// </summary>
        public override MediaPacket Process(RtpPacket rtp, double arrival)
        {
            // A null packet or an empty payload yields null without touching the buffer.
            if (rtp == null)
                return null;
            int len = rtp.PayloadLength;
            if (len == 0)
                return null;

            // packet structure is
            // frame header (next 4 bytes: 0000 0001)
            // the payload, based on H264 NALU

            // h264 generic header, describe type
            // From RFC 3984 (RTP Payload Format for H.264 Video)
            // NAL Unit Header:
            //  +---------------+
            //  |0|1|2|3|4|5|6|7|
            //  +-+-+-+-+-+-+-+-+
            //  |F|NRI|  Type   |
            //  +---------------+
            // F must be 0
            // Type, 5 bits type field
            // 
            unsafe
            {
                // Four-byte start code placed before each rebuilt NAL unit in the output.
                const int HeaderLength = 4;
                byte *frameHeader = stackalloc byte[HeaderLength];
                frameHeader[0] = 0;
                frameHeader[1] = 0;
                frameHeader[2] = 0;
                frameHeader[3] = 1;

                // the type of payload, e.g 1 for NAL UT
                var header_type = *(byte*)((IntPtr)rtp.Payload + 0);
                // The low five bits of the first payload byte are the NAL type, or the packet type
                // 24 to 29 for aggregated and fragmented payloads.
                var type = (byte)(header_type & 0x1f);

                logger.Debug("RTP seq: {0}, timestamp {1} ", 
                    rtp.Sequence,
                    rtp.Timestamp
                    );
                // 0<−23 + Single Nal Unit
                if ( 0 < type && type <= 23 )
                {
                    // A single NAL unit is copied whole, header byte included, behind the start
                    // code.
                    int totalPayloadLenInProcess = rtp.PayloadLength;

                    // so simple structure here, reform it
                    // [header (4) | payload]
                    int size = HeaderLength + rtp.PayloadLength;
                    // Flags is 1 only for NAL type 5, an IDR slice.
                    int flags = type == 5 ? 1 : 0;

                    
                    

                    MediaPacket packet = new MediaPacket(size, rtp.Timestamp, flags, arrival, -1);
                    int offset = 0;
                    NativeMethods.CopyMemory(packet.data + offset, (IntPtr)frameHeader, HeaderLength);
                    offset += HeaderLength;
                    NativeMethods.CopyMemory(packet.data + offset, rtp.Payload, rtp.PayloadLength);
                    offset += rtp.PayloadLength;
                    this.packetBuffer.Add(packet);
                    // Types 6 to 23 are only buffered; for example, an SPS (7) and PPS (8)
                    // followed by an IDR slice (5) stay in packetBuffer until the IDR call runs
                    // FinalizeBuffer with all three present.
                    if(type <= 5)
                        return FinalizeBuffer();
                }
                // type: STAP-A
                else if ( type == 24 )
                {
                    // STAP-A aggregation packets are rejected even though non-interleaved mode is
                    // accepted.
                    throw new Exception("Not supported NAL type " + type.ToString());
                }
                // type: FU-A
                // 28 Fragment type A
                else if (type == 28 && len > 1)
                {
                    // To distinguish from the 1-23 of type field, fragments not start with regular NAL Unit.

                    //  +---------------+
                    //  |0|1|2|3|4|5|6|7|
                    //  +-+-+-+-+-+-+-+-+
                    //  |S|E|R|  Type   |
                    //  +---------------+

                    var fragment = *(byte*)((IntPtr)rtp.Payload + 1);
                    // S: 1bit
                    // When set to one, the Start bit indicates the start of a fragmented NAL unit.
                    var start = (byte)(fragment >> 7);
                    // E: 1bit
                    // When set to one, the End bit indicates the end of a fragmented NAL unit, i.e.,
                    // the last fragment of that NAL unit.
                    var end = (byte)((fragment & 0x40) >> 6);
                    // The FU header's low five bits carry the type of the original, unfragmented
                    // NAL unit.
                    var kind = (byte)(fragment & 0x1f);

                    // skip the FU indicator and the FU header
                    const int FuHeaderLength = 2;
                    // The payload pointer is moved on the RtpPacket object itself, so after this
                    // call the caller's packet points past the two FU bytes.
                    rtp.Payload = rtp.Payload + FuHeaderLength;
                    len -= FuHeaderLength;

                    // Flags come from the type of the original NAL, so every fragment of an IDR
                    // slice is marked with 1.
                    int flags = kind == 5 ? 1 : 0;
                    // the first fragment gets the frame header and the rebuilt NAL header
                    int size = start == 1 ? len + HeaderLength + 1 : len;
                    int offset = 0;
                    // Only the first fragment gains the start code and a rebuilt NAL header byte;
                    // a 1000-byte payload gives 998 bytes of data, so the first fragment's packet
                    // is 1003 bytes and later ones are 998.
                    MediaPacket packet = new MediaPacket(size, rtp.Timestamp, flags, arrival, -1);
                    // The rebuilt header takes the F and NRI bits from the FU indicator and the
                    // type from the FU header; indicator 0x7C with kind 5 gives 0x65.
                    if (start == 1)
                    {
                        NativeMethods.CopyMemory(packet.data + offset, (IntPtr)frameHeader, HeaderLength);
                        offset += HeaderLength;
                        *(byte*)(packet.data + offset) = (byte)((header_type & 0xe0) | kind);
                        offset += 1;
                    }
                    NativeMethods.CopyMemory(packet.data + offset, rtp.Payload, len);
                    offset += len;
                    this.packetBuffer.Add(packet);
                    // The end bit finalizes the buffer whatever the original type, so every
                    // fragment of that NAL is in packetBuffer at that point.
                    if (end == 1)
                        return FinalizeBuffer();
                }
                else if (type == 25 || type == 26 || type == 27 || type == 29)
                {
                    // Types 25 to 27 and 29 are the other aggregation and fragmentation formats,
                    // which are not handled here.
                    throw new InvalidOperationException("Not supported unit type " + type.ToString());
                }
                else if (type == 30 || type == 31 || type == 0)
                {
                    throw new InvalidOperationException("Invalid packet. Reserved unit type " + type.ToString());
                }

                // Reached for buffered NAL units of types 6 to 23, fragments without the end bit,
                // and type-28 packets of a single byte.
                return null;
            }
        }


        /// <summary>
        /// Puts 00 00 01 before each comma-separated base64 set, so "A,B" becomes a start code, the
        /// bytes of A, a start code and the bytes of B; invalid base64 makes
        /// Convert.FromBase64String throw.
        /// </summary>
        public byte[] GetExtraData(string sprop)
        {
            if (string.IsNullOrEmpty(sprop) == true)
                return null;
            var config = new List<byte>();
            byte[] frameHeader = new byte[] { 0x00, 0x00, 0x01 };
            var parmsets = sprop.Split(',');
            foreach (var parmset in parmsets)
            {
                config.AddRange(frameHeader);
                config.AddRange(Convert.FromBase64String(parmset));
            }
            return config.ToArray();
        }
    }
}
