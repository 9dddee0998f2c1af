/*
 * Reads and edits the header of a recording stream that holds a header followed by fixed-size
 * signal packets, and reads those packets one at a time. ReadHeader must run first. It stores the
 * stream and tells an extended header from a standard one by signature. It loads the header bytes
 * and any extended blocks through SetHeaderData, then scans for the first valid packet header to
 * derive the packet size, sampling frequency, resolution and device version, leaving the stream at
 * that packet. ReadPacketSignal then depends on SignalPacketSize and on the shared stream
 * position, and resynchronises on damaged data. The patient and examination properties,
 * GetHeaderData and the flag helpers send each access to the standard or extended header according
 * to Mode.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace Ralvidor.Essentials.Smart
{
    public class SmartEEGFile
    {
        /// <summary>
        /// Size of the buffer that receives the header, and also the smallest stream ReadHeader
        /// accepts: anything shorter than 8192 bytes fails with SignatureLow before any signature
        /// test.
        /// </summary>
        static int SampleHeaderLength = 8 * 1024;

        // device versions of the 24-channel recorders whose files lack a commutation
        public const int DEVICETYPEVERSION_WINEEG_92_INT4 = 92;
        public const int DEVICETYPEVERSION_WINEEG_93_INT4 = 93;

        /// <summary>
        /// Failures are raised as plain Exception objects whose Message is one of these constant
        /// strings, so callers tell them apart by comparing Message with these constants.
        /// </summary>
        public const string ExceptionMessage_SmartHeader_SignatureLow              = "SmartHeader_SignatureLow";
        public const string ExceptionMessage_SmartHeader_SignatureUnknown          = "SmartHeader_SignatureUnknown";

        public const string ExceptionMessage_SmartHeader_SignalDataLow             = "SmartHeader_SignalDataLow";
        public const string ExceptionMessage_SmartHeader_SignalDelimiterSearchError= "SmartHeader_SignalDelimiterSearchError";
        public const string ExceptionMessage_SmartHeader_SignalInvalidDataSize     = "SmartHeader_SignalInvalidDataSize";
        public const string ExceptionMessage_SmartHeader_SignalPacketTypeUnknown   = "SmartHeader_SignalPacketTypeUnknown";

        public const string ExceptionMessage_SmartHeader_SignalPacket_DepthLimit   = "Smart_SignalPacket_DepthLimit";
        public const string ExceptionMessage_SmartHeader_SignalPacket_EndOfFile    = "Smart_SignalPacket_EndOfFile";
        public const string ExceptionMessage_SmartHeader_SignalPacket_FullFFBlock  = "Smart_SignalPacket_FullFFBLock";

        // ------------------------------------------------------------------------

        bool DebugMode                                             = false;
        /// <summary>
        /// The defaults of 250 and 1 hold until ReadHeader, which resets them on every call and
        /// raises them only for the x2 and x8 packet types.
        /// </summary>
        private int samplingFrequency                              = 250;
        /// <summary>
        /// Set by ReadHeader from ElectrodeBitArray.GetByteCount for the detected device version;
        /// it stays 0 before that.
        /// </summary>
        public int DataChipCount                                   = 0;
        private int resolution                                     = 1;
        private SmartConst.PacketType SignalPacketType;
        /// <summary>
        /// Set only by ReadHeader, so ReadPacketSignal, ReadFooterSection and GetPackageCount need
        /// that call first; all of them read or move this one stream's position.
        /// </summary>
        private Stream stream                                      = null;
        /// <summary>
        /// Mode decides which of these two headers every accessor below reads or writes.
        /// </summary>
        private SmartFileHeader hdr;
        private SmartFileHeaderEx hdrex;
        /// <summary>
        /// Null before any block exists and after SetHeaderData finds none; ExtendedDataBlockCount
        /// reports both cases as 0.
        /// </summary>
        private List<ExtendedDataBlock>  ExtDataBlockList          = null;

        // ------------------------------------------------------------------------
        //                            Constructor methods
        // ------------------------------------------------------------------------

        int FooterSectionLength = 512;

        // -------------------------- 
        public SmartEEGFile( SmartHeaderMode Mode )
        {
            // DeviceVersion stays 0 until ReadHeader detects it, and ReadHeader replaces Mode
            // whenever it recognises a signature.
            this.Mode         = Mode;
            this.DeviceVersion = 0;
        }

        // -------------------------- 
        public SmartEEGFile()
        {
            this.Mode          = SmartHeaderMode.DoesNotMatter;
            this.DeviceVersion = 0;
        }

        // ------------------------------------------------------------------------
        //                             Properties
        // ------------------------------------------------------------------------

        public SmartHeaderMode Mode { get; private set; }
        public int DeviceVersion    { get; private set; }

        public int SamplingFrequency
        {
            get { return samplingFrequency; }
            private set { samplingFrequency = value; }
        }

        public int Resolution
        {
            get { return resolution; }
            private set { resolution = value; }
        }

        /// <summary>
        /// Both are set by ReadHeader, and SignalPacketSize is the data size plus 6; while it is 0,
        /// ReadPacketSignal returns null and the integer division in GetPackageCount throws
        /// DivideByZeroException.
        /// </summary>
        public int SignalPacketDataSize { get; private set; }
        public int SignalPacketSize { get; private set; }
        /// <summary>
        /// Extended headers take their size from the signature test, and standard headers use the
        /// marshalled size of SmartFileHeader.
        /// </summary>
        public int HeaderSize       { get; private set; }

        // ------------------------------------------------------------------------
        //                           Read/Write methods
        // ------------------------------------------------------------------------
        //  method must search first signal packet to determine type of record packets


        static int TestSignatureReadLength  = 20;       // number of bytes to READ for signature test
        /// <summary>
        /// The first packet header must start within this many bytes after the file header, because
        /// the scan needs five bytes from each probe position and gives up after position 507.
        /// </summary>
        static int TestDataPackageReadLength = 512;     // number of bytes to find sample delimiter

        /// <summary>
        /// Returns false only for a null stream; every other failure is an exception carrying one
        /// of the message constants. On success the stream is left at the first valid packet header
        /// after the file header, which is where ReadPacketSignal expects to begin.
        /// </summary>
        public bool ReadHeader( Stream stream )
        {
            if( stream == null ) return false;
            this.stream = stream;

            byte[] temp = new byte[ SampleHeaderLength ];
            // The 8 KB minimum is checked even though only 20 bytes are read here; the rest of the
            // buffer later receives the full header.
            if( SampleHeaderLength > stream.Length ) throw new Exception(ExceptionMessage_SmartHeader_SignatureLow);
            stream.Read( temp, 0, TestSignatureReadLength );

            // test signature
            int signature_start = -1;
            int signature_size = -1;
            // The extended test reports both where the signature starts and the header size. The
            // standard test only checks for a signature at offset 4, so its size comes from the
            // struct layout.
            if( SmartFileHeaderEx.IsSignature( temp, ref signature_start, ref signature_size ) )
            {
                Mode = SmartHeaderMode.Customized;
                HeaderSize = signature_size;
            }
            else if( SmartFileHeader.IsSignature( temp, 4 ) )
            {
                signature_start = 4;
                Mode = SmartHeaderMode.Standard;
                HeaderSize = Marshal.SizeOf( typeof( SmartFileHeader ) );
            }

            // read full header if it is possible
            if( signature_start == -1 || !(HeaderSize > 0) ) throw new Exception(ExceptionMessage_SmartHeader_SignatureUnknown);
            // Appends the remaining header bytes right after the 20 already read, so temp holds
            // the whole header from offset 0 before SetHeaderData parses it.
            stream.Read( temp, TestSignatureReadLength, HeaderSize - TestSignatureReadLength );
            // set header data
            SetHeaderData( temp, HeaderSize );

            // ------ read pack to test delimiters ------
            long packHeaderReadPos = stream.Position;

            byte[] pack = new byte[ TestDataPackageReadLength ];
            // At least 512 bytes must follow the header, otherwise SignalDataLow is thrown.
            if( stream.Position + pack.Length > stream.Length ) throw new Exception(ExceptionMessage_SmartHeader_SignalDataLow);
            stream.Read( pack, 0, pack.Length );

            // ------ determine record block type
            int newDeviceVersion = 0;
            SmartConst.PacketType newSignalPacketType = SmartConst.PacketType.PACK_UNKNOWN;
            int readPacketCounter = 0;
            int bytesInFirstPacket = 0;

            SamplingFrequency = 250;
            Resolution = 1;

            // Slides one byte at a time until it finds a 0xA5 byte followed by three bytes and a
            // checksum equal to the low byte of their sum. For example, bytes 32, 0 and 81 need
            // checksum 113, while 200, 100 and 10 sum to 310, whose low byte is 54. A position
            // that fails either test is skipped, but a matching checksum with an unknown type
            // throws instead of continuing the search.
            for( ;; )
            {
                // check delimiter signature 165, PACK_TYPE, Reserved+6, Packet Len, Checksum
                if( readPacketCounter + 5 > pack.Length ) throw new Exception(ExceptionMessage_SmartHeader_SignalDelimiterSearchError);
                if( pack[readPacketCounter] == 0xA5 )
                {
                    byte pt = pack[readPacketCounter + 1];
                    byte ch = pack[readPacketCounter + 2];
                    byte l  = pack[readPacketCounter + 3];
                    byte cs = pack[readPacketCounter + 4];
                    byte cs_calc = (byte)(pt + ch + l);
                    if( cs == cs_calc )
                    {
                        // In each case the length byte must equal the size expected for the type;
                        // any other value throws SignalInvalidDataSize rather than resuming the
                        // search.
                        newSignalPacketType = (SmartConst.PacketType)pt;
                        switch( newSignalPacketType )
                        {
                            case SmartConst.PacketType.PACK_SIGNALS:
                                bytesInFirstPacket = 81;
                                if(l == bytesInFirstPacket) newDeviceVersion = 92; else throw new Exception(ExceptionMessage_SmartHeader_SignalInvalidDataSize);
                                break;

                            case SmartConst.PacketType.PACK_SIGNALSBTEX:
                                bytesInFirstPacket = 106;
                                if(l == bytesInFirstPacket) newDeviceVersion = 94; else throw new Exception(ExceptionMessage_SmartHeader_SignalInvalidDataSize);
                                break;

                            case SmartConst.PacketType.PACK_SIGNALS_24:
                                bytesInFirstPacket = 81;
                                if(l == bytesInFirstPacket) newDeviceVersion = 93; else throw new Exception(ExceptionMessage_SmartHeader_SignalInvalidDataSize);
                                break;

                            case SmartConst.PacketType.PACK_SIGNALS_32:
                                bytesInFirstPacket = 106;
                                if(l == bytesInFirstPacket) newDeviceVersion = 96; else throw new Exception(ExceptionMessage_SmartHeader_SignalInvalidDataSize);
                                break;

                            // The double-rate types set 500 and resolution 2. For example, 24x2
                            // expects 153 data bytes, giving a SignalPacketSize of 159.
                            case SmartConst.PacketType.PACK_SIGNALS_24x2:
                                SamplingFrequency = 500;
                                Resolution = 2;
                                bytesInFirstPacket = 153;
                                if(l == bytesInFirstPacket) newDeviceVersion = 93; else throw new Exception(ExceptionMessage_SmartHeader_SignalInvalidDataSize);
                                break;

                            case SmartConst.PacketType.PACK_SIGNALS_32x2:
                                SamplingFrequency = 500;
                                Resolution = 2;
                                bytesInFirstPacket = 202;
                                if(l == bytesInFirstPacket) newDeviceVersion = 96; else throw new Exception(ExceptionMessage_SmartHeader_SignalInvalidDataSize);
                                break;

                            // The only type whose data size comes from the stream: both 202 and
                            // 206 are accepted and kept as the packet data size.
                            case SmartConst.PacketType.PACK_SIGNALS_64:
                                if( l == 202 || l == 206)
                                {
                                    bytesInFirstPacket = l;
                                    newDeviceVersion = 98;
                                }
                                else
                                {
                                    throw new Exception(ExceptionMessage_SmartHeader_SignalInvalidDataSize);
                                }
                                break;

                            // Here the length byte must be 10 while the data size is fixed at
                            // 1546, so SignalPacketSize becomes 1552; for this type the length
                            // byte does not carry the data size.
                            case SmartConst.PacketType.PACK_SIGNALS_64x8:
                                SamplingFrequency = 2000;
                                Resolution = 8;
                                bytesInFirstPacket = 1546;
                                if(l == 10) newDeviceVersion = 98; else throw new Exception(ExceptionMessage_SmartHeader_SignalInvalidDataSize);
                                break;

                            // The same split as above: the length byte must be 142 but the data
                            // size is 398, so each packet is 404 bytes. DataLengthCorrect applies
                            // the 142 rule again to every packet of this type.
                            case SmartConst.PacketType.PACK_SIGNALS_64x2:
                                SamplingFrequency = 500;
                                Resolution = 2;
                                if(l == 142)
                                {
                                    bytesInFirstPacket = 398;
                                    newDeviceVersion = 98;
                                }
                                else throw new Exception(ExceptionMessage_SmartHeader_SignalInvalidDataSize);
                                break;

                            default:
                                throw new Exception(ExceptionMessage_SmartHeader_SignalPacketTypeUnknown);
                        }

                        // Turns the buffer index into the absolute offset of the packet header;
                        // for example, a header ending at 1024 with the match at index 3 gives
                        // 1027.
                        packHeaderReadPos += readPacketCounter;
                        break;
                    }
                }
                readPacketCounter ++;
            }

            // return to packet begin
            stream.Position = packHeaderReadPos;
            // Assigned only after the scan succeeds. A throw above therefore keeps the earlier
            // device version and packet sizes, although Mode, HeaderSize, the header contents,
            // frequency and resolution may already have changed.
            DeviceVersion = newDeviceVersion;
            SignalPacketType = newSignalPacketType;
            SignalPacketDataSize = bytesInFirstPacket;
            SignalPacketSize = bytesInFirstPacket + 6;
            ElectrodeBitArray eba = new ElectrodeBitArray();
            // Relies on DeviceVersion being assigned just above.
            DataChipCount = eba.GetByteCount( DeviceVersion );
            return true;
        }

        // gets packet contents without header and 6-bytes guards
        public PacketSignals ReadPacketSignal(ref int DepthCounter)
        {
	        // Checked on entry, so a caller starting at 0 gets 257 attempts. A successful read
	        // does not reset the counter, so a caller that keeps passing the same variable adds up
	        // failures across packets; only the all-0xFF case below sets it back to 0.
	        if (DepthCounter > 256)
	        {
		        //  do not try read file to the end too many times
		        throw new Exception(ExceptionMessage_SmartHeader_SignalPacket_DepthLimit);
            }

            if( stream == null ) return null;
            if( !(SignalPacketSize > 0) ) return null;

            byte[] packet = new byte[ SignalPacketSize ];

            // Throws when fewer than SignalPacketSize bytes remain, but exactly one remaining full
            // packet is still read. For example, with length 10000 and 87-byte packets, position
            // 9913 reads and 9914 throws.
            if (stream.Position > stream.Length - SignalPacketSize) // can contain a last packet, but this packet is incomplete
            {
	            throw new Exception(ExceptionMessage_SmartHeader_SignalPacket_EndOfFile);
            }

            // Start of this attempt, used as the base when resynchronising.
            long spos = stream.Position;

            int rd = stream.Read( packet, 0, packet.Length );
            // can read data
            PacketSignals pack = null;
            if( rd == SignalPacketSize )
            {
                // check packet type (all (!) signals_64 packets)
                SmartConst.PacketType packType = (SmartConst.PacketType)packet[1];
                if (SmartConst.IsSignalPacket(packType))
                {
	                // Byte 3 is the same length byte that ReadHeader checked in the first packet.
	                byte l_with_header = packet[3];
                    if (DataLengthCorrect(packType, l_with_header))
                    {
                        bool correctpacket = false;
                        pack = new PacketSignals(packet);

                        //  test delimiters

                        if (pack.Contents != null && pack.Contents.Length > 5)
                        {
                            if (pack.CheckSumValid())
                            {
                                if (pack.DelimitersValid())
                                {
                                    correctpacket = true;
                                }
                            }
                        }
                        if (!correctpacket)
                        {
                            pack = null;
                        }
                    }
                    else
                    {
                        if (DebugMode)
                        {
                            StringBuilder sb = new StringBuilder();
                            for (int i = 0; i < packet.Length; i++) sb.Append(packet[i].ToString("X2") + " ");
                        }
                    }
                }
                else
                {
	                // A non-signal packet whose bytes from index 1 to the end are all 0xFF ends
	                // reading: the counter is reset to 0 and FullFFBlock is thrown. Byte 0 is not
	                // examined, so it may hold any value.
	                if (packet[1] == 0xFF)
	                {
		                bool fullFF = true;
		                for (int i = 1; i < packet.Length; i++)
		                {
			                if (packet[i] != 0xFF)
			                {
				                fullFF = false;
				                break;
			                }
		                }
		                if (fullFF)
		                {
			                DepthCounter = 0;
			                throw new Exception(ExceptionMessage_SmartHeader_SignalPacket_FullFFBlock);
		                }
	                }

	                if (DebugMode)
                    {
                        StringBuilder sb = new StringBuilder();
                        for (int i = 0; i < packet.Length; i++) sb.Append(packet[i].ToString("X2") + " ");
                    }
                }
            }
            else
            {
                // A short but non-empty read falls through with pack still null and goes to the
                // resync; only an empty read returns null.
                if (rd == 0)
                {
                    return null;
                }
            }

            // The search starts at index 1, so the 0xA5 at the failed start is not found again.
            // For example, with an 87-byte packet and the next 0xA5 at index 30, the next attempt
            // starts at spos + 30; with none, it starts at spos + 87.
            if( pack == null ) // try search next sample
            {
                int start_pos = -1;
                for (int i = 1; i < packet.Length; i++)
                {
                    if (packet[i] == 0xa5)
                    {
                        start_pos = i;
                        break;
                    }
                }
                if( start_pos != -1 )
                {
                    stream.Position = spos + start_pos;
                }
                else stream.Position = spos + packet.Length;
                DepthCounter +=1;
                // Each retry adds a stack frame, and the limit checked on entry bounds how deep
                // this goes.
                return ReadPacketSignal(ref DepthCounter);
            }

            return pack;
        }

        /// <summary>
        /// Packets of type 64x2 pass only with 142, and every other type passes with 10 or with the
        /// data size set by ReadHeader. For example, in a file read as 81-byte packets, 81 and 10
        /// pass and 106 fails.
        /// </summary>
        private bool DataLengthCorrect(SmartConst.PacketType packetType, byte _dataLength)
        {
	        if (packetType == SmartConst.PacketType.PACK_SIGNALS_64x2)
            {
		        return (_dataLength == 142);
	        }
	        if (_dataLength == 10) return true; // extended flags packet
	        return (_dataLength == SignalPacketDataSize);
        }

        // -------------------------- Header blocks

        public void AddExtendedDataBlock( ExtendedDataBlock block )
        {
            // Replaces a block of the same BlockType by removing it and appending the new one at
            // the end, so the replaced type moves to the last index and later indexes shift down
            // by one. The list is created on first use.
            if( ExtDataBlockList == null ) ExtDataBlockList = new List<ExtendedDataBlock>();
            ExtendedDataBlock rmblock = null;
            foreach( ExtendedDataBlock bl in ExtDataBlockList )
            {
                if( bl.BlockType == block.BlockType )
                {
                    rmblock = bl;
                    break;
                }
            }
            if( rmblock != null ) ExtDataBlockList.Remove( rmblock );
            ExtDataBlockList.Add( block );
        }

        /// <summary>
        /// Returns 0 when the list is null or empty.
        /// </summary>
        public int ExtendedDataBlockCount
        {
            get
            {
                if( ExtDataBlockList != null ) if( ExtDataBlockList.Count > 0 ) return ExtDataBlockList.Count;
                return 0;
            }
        }

        public ExtendedDataBlock GetExtendedDataBlock(int Index)
        {
            // A negative or out-of-range index gives null instead of throwing.
            if( ExtDataBlockList == null ) return null;
            if( Index < 0 || Index >= ExtendedDataBlockCount ) return null;
            return ExtDataBlockList[Index];
        }

        /// <summary>
        /// For extended headers, appends blocks in list order while each one is non-empty and keeps
        /// the total within HeaderLengthMax; the first block that fails stops the scan and is
        /// marked not approved. Blocks after it are also marked not approved and are not copied.
        /// </summary>
        public byte[] GetHeaderData(int HeaderLengthMax)
        {
            // Standard headers return their contents unchanged, and HeaderLengthMax is not applied
            // to them.
            if( Mode.IsExtended() )
            {
                // create base block
                byte[] HeaderContents = hdrex.GetBaseContents();
                if( ExtDataBlockList != null )
                {
                    // verify size
                    int newSize = HeaderContents.Length;
                    // Approved is cleared on every block first, and the flags stay on the block
                    // objects after the call, where GetExtendedDataBlock callers can see them.
                    foreach( ExtendedDataBlock edb in ExtDataBlockList ) edb.Approved = false;
                    foreach( ExtendedDataBlock edb in ExtDataBlockList )
                    {
                        // For example, with a 600-byte base, blocks of 300 and 200 bytes and a
                        // limit of 1000, the first block brings the size to 900. The second would
                        // make 1100, so the scan stops and 900 bytes are returned.
                        if( edb.contents == null || edb.contents.Length == 0 || newSize + edb.contents.Length > HeaderLengthMax )
                        {
                            edb.Approved = false;
                            break;
                        }
                        edb.Approved = true;
                        newSize += edb.contents.Length;
                    }
                    // copy data
                    byte[] newc = new byte[ newSize ];
                    int pos = 0;
                    HeaderContents.CopyTo( newc, pos ); pos = HeaderContents.Length;
                    foreach( ExtendedDataBlock edb in ExtDataBlockList ) if( edb.Approved )
                        {
                            edb.contents.CopyTo( newc, pos );
                            pos += edb.contents.Length;
                        }
                    return newc;
                }
                return HeaderContents;
            }
            else return hdr.GetContents();
        }

        /// <summary>
        /// Copies the fixed part of the header into the matching struct. For extended headers it
        /// then walks the bytes after that part as a chain of length-prefixed blocks, up to Size.
        /// </summary>
        private unsafe void SetHeaderData(byte[] contents, int Size)
        {
            if( Mode.IsExtended() )
            {
                // Extended parsing starts the first block at the struct size, not at the
                // HeaderSize taken from the signature.
                int data_shift = Marshal.SizeOf( typeof( SmartFileHeaderEx ) );
                fixed( byte* dest = hdrex.Contents )
                {
                    for( int i = 0; i < data_shift; i++ ) dest[i] = contents[i];
                }

                // find all blocks
                ExtDataBlockList = null;
                // The earlier block list was dropped just above, so only blocks found in this
                // header remain.
                int pos = data_shift;
                // Each block needs at least 16 bytes left. Its first two bytes are a big-endian
                // length that covers the whole block, and its third byte is the type; for example,
                // bytes 1 and 44 give a length of 300.
                while( pos + 16 <= Size )
                {
                    int l = (contents[pos] << 8) | contents[pos + 1];
                    // A length outside 17 to 1999 ends the scan.
                    if( l > 16 && l < 2000 )
                    {
                        ExtendedBlockType btype = (ExtendedBlockType)contents[pos + 2];
                        // Blocks of other types are skipped but still stepped over by their
                        // length. A kept block copies the whole block, its length and type bytes
                        // included.
                        if(  btype == ExtendedBlockType.Commutation
                             || btype == ExtendedBlockType.View
                             || btype == ExtendedBlockType.PataDataEx )
                        {
                            if( ExtDataBlockList == null ) ExtDataBlockList = new List<ExtendedDataBlock>();
                            ExtendedDataBlock edb = new ExtendedDataBlock(btype);
                            edb.contents = new byte[l];
                            Array.Copy( contents, pos, edb.contents, 0, edb.contents.Length );
                            ExtDataBlockList.Add( edb );
                        }
                    }
                    else break;
                    pos += l;
                }
            }
            else
            {
                // Standard headers have no blocks: only the struct-sized prefix is copied, and
                // ExtDataBlockList is left as it was.
                int data_size = Marshal.SizeOf( typeof( SmartFileHeader ) );
                fixed( byte* dest = hdr.Contents )
                {
                    for( int i = 0; i < data_size; i++ ) dest[i] = contents[i];
                }
            }
        }

        public void UpdateSignature()
        {
            // created header
            if( Mode.IsExtended() ) hdrex.UpdateSignature();
            else hdr.UpdateSignature();
        }

        // -------------------------- FILE DATE TIME

        public static DateTime FileDateTimeToDateTime(uint fdt)
        {
            // Unpacks the bit layout: two-second units in bits 0 to 4, minutes in 5 to 10, hours
            // in 11 to 15, day in 16 to 20, month in 21 to 24 and years since 1980 in 25 to 31.
            // This covers years 1980 to 2107.
            int    second= ((   int)(fdt)    & 0x1F) <<  1;     // 0..29 seconds
            int    minute= ((   int)(fdt)    & 0x7E0) >>  5;    // 0..59
            int      hour= ((   int)(fdt)    & 0xF800) >>  11;  // 0..23
            int       day= ((   int)(fdt)    & 0x1F0000) >>  16;// 1..31
            int     month= ((   int)(fdt)    & 0x1E00000) >>  21;//1..12
            uint     year= (  (fdt)    & 0xFE000000) >>  25;   // 1980+
            year += 1980;
            DateTime ret;
            // Fields that form no valid date, such as a zero value whose day and month are 0, fall
            // back to the current local time instead of throwing.
            try
            {
                ret = new DateTime( (int)year, month, day, hour, minute, second );
            }
            catch( Exception ) {
                ret = DateTime.Now;
            }
            return ret;
        }

        public static uint DateTimeToFileDateTime(DateTime value )
        {
            // In C#, shifts bind tighter than & and |, so each field is shifted and then masked
            // into its bits. Seconds are halved, so 43 is stored as 21 and reads back as 42.
            return (uint)( value.Second/2  & 0x1F
                            | value.Minute<<5  & 0x7E0
                            | value.Hour<<11   & 0xF800
                            | value.Day<<16    & 0x1F0000
                            | value.Month<<21  & 0x1E00000
                            | ((value.Year - 1980) << 25)   & 0xFE000000);
        }

        // -------------------------- propertyies

        public DateTime HeaderDateTime
        {
            get
            {
                // This and the accessors below all route through Mode, so they address the header
                // that ReadHeader actually loaded only after that call has set Mode.
                if( Mode.IsExtended() ) return hdrex.HeaderDateTime;
                else return hdr.HeaderDateTime;
            }
            set {
                if( Mode.IsExtended() ) hdrex.HeaderDateTime = value;
                else hdr.HeaderDateTime = value;
            }
        }

        public uint FileDateTime
        {
            get
            {
                if( Mode.IsExtended() ) return hdrex.FileDateTime;
                else return hdr.FileDateTime;
            }
            set
            {
                if( Mode.IsExtended() ) hdrex.FileDateTime = value;
                else hdr.FileDateTime = value;
            }
        }

        public string ExaminationGUIDStr
        {
            get
            {
                if( Mode.IsExtended() ) return hdrex.ExaminationGUIDStr;
                else return hdr.ExaminationGUIDStr;
            }
            set
            {
                if( Mode.IsExtended() ) hdrex.ExaminationGUIDStr = value;
                else hdr.ExaminationGUIDStr = value;
            }
        }

        public Guid ExaminationGUID
        {
            get {
                try
                {
                    // If the stored string cannot be parsed into a Guid, the getter returns
                    // Guid.Empty instead of throwing.
                    if( Mode.IsExtended() ) return new Guid( hdrex.ExaminationGUIDStr );
                    else return new Guid( hdr.ExaminationGUIDStr );
                }
                catch( Exception ) { return Guid.Empty; }
            }
            set
            {
                // Stored in Guid's default hyphenated string form.
                if( Mode.IsExtended() ) hdrex.ExaminationGUIDStr = value.ToString();
                else hdr.ExaminationGUIDStr = value.ToString();
            }
        }

        public string Name
        {
            get
            {
                if( Mode.IsExtended() ) return hdrex.Name;
                else return hdr.Name;
            }
            set
            {
                if( Mode.IsExtended() ) hdrex.Name = value;
                else hdr.Name = value;
            }
        }

        public DateTime Born
        {
            get
            {
                if( Mode.IsExtended() ) return hdrex.Born;
                else return hdr.Born;
            }
            set
            {
                if( Mode.IsExtended() ) hdrex.Born = value;
                else hdr.Born = value;
            }
        }

        public string GetBornString()
        {
            try
            {
                // Returns the birth date as day.month.year, or "-" if reading Born throws.
                DateTime bornd = Born;
                return bornd.ToString( "dd.MM.yyyy" );
            }
            catch( Exception ) { return "-"; }
        }

        public string Gender
        {
            get
            {
                if( Mode.IsExtended() ) return hdrex.Gender;
                else return hdr.Gender;
            }
            set
            {
                if( Mode.IsExtended() ) hdrex.Gender = value;
                else hdr.Gender = value;
            }
        }

        public string Address
        {
            get
            {
                if( Mode.IsExtended() ) return hdrex.Address;
                else return hdr.Address;
            }
            set
            {
                if( Mode.IsExtended() ) hdrex.Address = value;
                else hdr.Address = value;
            }
        }

        public string Phone
        {
            get
            {
                // Phone exists only in the extended header: standard mode reads null and ignores
                // writes. Job, Direction, Comment, Doctor and History follow the same rule.
                if( Mode.IsExtended() ) return hdrex.Phone;
                else return null;
            }
            set
            {
                if( Mode.IsExtended() ) hdrex.Phone = value;
            }
        }

        public string Passport
        {
            get
            {
                if( Mode.IsExtended() ) return hdrex.Passport;
                else return hdr.Passport;
            }
            set
            {
                if( Mode.IsExtended() ) hdrex.Passport = value;
                else hdr.Passport = value;
            }
        }

        public string Diagnosis
        {
            get
            {
                if( Mode.IsExtended() ) return hdrex.Diagnosis;
                else return hdr.Diagnosis;
            }
            set
            {
                if( Mode.IsExtended() ) hdrex.Diagnosis = value;
                else hdr.Diagnosis = value;
            }
        }

        public string Job
        {
            get
            {
                if( Mode.IsExtended() ) return hdrex.Job;
                return null;
            }
            set
            {
                if( Mode.IsExtended() ) hdrex.Job = value;
            }
        }

        public string Direction
        {
            get
            {
                if( Mode.IsExtended() ) return hdrex.Direction;
                return null;
            }
            set
            {
                if( Mode.IsExtended() ) hdrex.Direction = value;
            }
        }

        public string Comment
        {
            get
            {
                if( Mode.IsExtended() ) return hdrex.Comment;
                return null;
            }
            set
            {
                if( Mode.IsExtended() ) hdrex.Comment = value;
            }
        }

        public string Doctor
        {
            get
            {
                if( Mode.IsExtended() ) return hdrex.Doctor;
                return null;
            }
            set
            {
                if( Mode.IsExtended() ) hdrex.Doctor = value;
            }
        }

        public string History
        {
            get
            {
                if( Mode.IsExtended() ) return hdrex.History;
                return null;
            }
            set
            {
                if( Mode.IsExtended() ) hdrex.History = value;
            }
        }


        public string ExamDescription
        {
            get
            {
                if( Mode.IsExtended() ) return hdrex.ExamDescription;
                else return hdr.ExamDescription;
            }
            set
            {
                if( Mode.IsExtended() ) hdrex.ExamDescription = value;
                else hdr.ExamDescription = value;
            }
        }

        public float Height
        {
            get
            {
                // Height and Weight read -1 outside extended mode, and writes to them are dropped
                // there.
                if( Mode.IsExtended() ) return hdrex.Height;
                return -1;
            }
            set
            {
                if( Mode.IsExtended() ) hdrex.Height = value;
            }
        }

        public float Weight
        {
            get
            {
                if( Mode.IsExtended() ) return hdrex.Weight;
                return -1;
            }
            set
            {
                if( Mode.IsExtended() ) hdrex.Weight = value;
            }
        }

        public int FirmwareMajor
        {
            get
            {
                // Both firmware numbers read 0 without an extended header, and writes to them are
                // dropped.
                if( Mode.IsExtended() ) return hdrex.FirmwareMajor;
                return 0;
            }
            set
            {
                if( Mode.IsExtended() ) hdrex.FirmwareMajor = value;
            }
        }

        public int FirmwareMinor
        {
            get
            {
                if( Mode.IsExtended() ) return hdrex.FirmwareMinor;
                return 0;
            }
            set
            {
                if( Mode.IsExtended() ) hdrex.FirmwareMinor = value;
            }
        }

        // ----------- helpers

        // change flags

        public void SetFlag(SmartHeaderFlags flag, bool State )
        {
            // Flags apply only when Mode is exactly Standard; in any other mode SetFlag does
            // nothing and GetFlag returns false.
            if( Mode == SmartHeaderMode.Standard ) hdr.SetFlag( flag, State );
        }

        public bool GetFlag(SmartHeaderFlags flag)
        {
            if( Mode == SmartHeaderMode.Standard ) return hdr.GetFlag( flag );
            return false;
        }

        public SmartFileFooterEx ReadFooterSection()
        {
            // test for footer section
            long FooterPos = stream.Length - FooterSectionLength;
            // Needs a stream longer than 512 bytes. The section counts as a footer only when bytes
            // 1 to 511 are all 0xFF, and byte 0 then gives the stop cause. Anything else,
            // including a short read, yields STOP_NOT_DETECTED.
            if( FooterPos > 0 )
            {
                // Moves the shared stream position to the end and leaves it there, so reading
                // packets afterwards needs the position restored first.
                stream.Position = FooterPos;
                byte[] temp = new byte[ FooterSectionLength ];
                int readed = stream.Read( temp, 0, temp.Length );
                if( readed == FooterSectionLength )
                {
                    bool footerEmpty = true;
                    for( int i = 1; i < FooterSectionLength; i++ )
                    {
                        if( temp[i] != 0xFF )
                        {
                            footerEmpty = false;
                            break;
                        }
                    }
                    if( footerEmpty )
                    {
                        SmartFileFooterEx ret = new SmartFileFooterEx();
                        ret.StopCause = (SmartRecordStopCauses)temp[0];
                        return ret;
                    }
                }
            }
            return new SmartFileFooterEx( SmartRecordStopCauses.STOP_NOT_DETECTED );
        }

        public int GetPackageCount()
        {
            // Integer division of the bytes after the header by the packet size. For example,
            // 10000 bytes with a 1000-byte header and 87-byte packets give 9000 / 87 = 103. The
            // footer section is not subtracted.
            long allBytes = stream.Length;
            long dataBytes = allBytes - HeaderSize;
            int packets = (int)(dataBytes / SignalPacketSize);
            return packets;
        }

        // ------------------------------------------------------------------------
        public override string ToString()
        {
            // Reports only the header mode and the detected device version.
            StringBuilder sb = new StringBuilder();
            sb.Append( "HeaderMode = " );
            sb.Append( Mode );
            sb.Append( " DevVersion = " );
            sb.Append( DeviceVersion );

            return sb.ToString();
        }
    }
}
