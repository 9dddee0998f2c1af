/*
 * Parses one data record of an MDFF file and turns it into an MDFFFragment that locates raw
 * samples in the stream, without reading the samples. LoadChunkData reads the chunk header, 4
 * further bytes and a packed 76-byte data header starting at the inherited Position. It checks the
 * inherited Size against the sample block the header describes. It then appends a fragment holding
 * tick offset, tick count, channel count, bytes per sample, sampling frequency and the stream
 * position of the first sample byte. mdfffile.Fragments is created on first use, so fragments keep
 * the order in which records are loaded.
 */
using System.Runtime.InteropServices;
using Ralvidor.CommonData;
using Ralvidor.CommonData.BinarySerialization;
using Ralvidor.Essentials;


namespace Ralvidor.Converters.MDFF
{
    /// <summary>
    /// Блок записи данных. Может неограниченно повторяться
    /// </summary>
    unsafe class MDFFDataChunk : MDFFChunkBase
    {
        /// <summary>
        /// Код ошибки разбора структуры
        /// </summary>
        protected const uint StructureErrorCode = 0x32003402;

        /// <summary>
        /// Заголовок цельного фрагмента, содержащего результаты обследования, которые были получены путем одного непрерывного включения быстродействующего параллельного аналого-цифрового преобразователя
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Pack = 1)]
        protected unsafe struct MDFFDataChunkHeader
        {
            /// <summary>
            /// Four raw bytes at the start of the header, read as text only through DataChunkName.
            /// </summary>
            [FieldOffset(0)]
            fixed byte cDataChunkName[4];

            [FieldOffset(4)]
            public uint iFragSize;

            /// <summary>
            /// Tick offset of the fragment, copied to TickOffset.
            /// </summary>
            [FieldOffset(8)]
            public uint iDataOffset;

            /// <summary>
            /// Number of ticks; LoadChunkData multiplies it by sChanNmb and sSampleSize to get the
            /// byte length of the sample block that follows the headers.
            /// </summary>
            [FieldOffset(12)]
            public uint iDataNumber;

            [FieldOffset(16)]
            public short sChanNmb;

            /// <summary>
            /// 26 raw bytes decoded by FragmentName; the date fields start right after it, at
            /// offset 44.
            /// </summary>
            [FieldOffset(18)]
            fixed byte cFragName[26];

            /// <summary>
            /// Date and time are stored as consecutive 16-bit fields from offset 44 to 57;
            /// LoadChunkData in this class does not use them.
            /// </summary>
            [FieldOffset(44)]
            public short sYear;

            [FieldOffset(46)]
            public short sMonth;

            [FieldOffset(48)]
            public short sDay;

            [FieldOffset(50)]
            public short sHour;

            [FieldOffset(52)]
            public short sMinute;

            [FieldOffset(54)]
            public short sSecond;

            [FieldOffset(56)]
            public short sMillisecond;

            /// <summary>
            /// размер отсчета в байтах
            /// </summary>
            [FieldOffset(58)]
            public short sSampleSize;

            /// <summary>
            /// частота отсчетов в Гцах
            /// </summary>
            [FieldOffset(60)]
            public short sSamplingFreq;

            /// <summary>
            /// Brings the header to 76 bytes, the size Marshal.SizeOf gives for DataInfoSize.
            /// </summary>
            [FieldOffset(62)]
            fixed byte Reserved[14];


            public string DataChunkName
            {
                get
                {
                    // fixed pins the inline buffer so its address can go to DecodeString together
                    // with the 4-byte length.
                    fixed (byte* name = cDataChunkName)
                    {
                        return StringOperations.DecodeString(name, 4);
                    }
                }//get
            }//DataChunkName

            public string  FragmentName
            {
                get
                {
                    fixed (byte* name = cFragName)
                    {
                        return StringOperations.DecodeString(name, 26);
                    }
                }//get
            }//FragmentName


            /// <summary>
            /// Debug text; it includes year, month and day but not hour, minute, second or
            /// millisecond.
            /// </summary>
            public override string ToString()
            {
                var b = new System.Text.StringBuilder();
                b.Append(" iName=");
                b.Append(DataChunkName);
                b.Append(" Name=");
                b.Append(FragmentName);
                b.Append(" S=");
                b.Append(iFragSize);
                b.Append(" offset=");
                b.Append(iDataOffset);
                b.Append(" Data=");
                b.Append(iDataNumber);
                b.Append(" Ch=");
                b.Append(sChanNmb);
                b.Append(" Year=");
                b.Append(sYear);
                b.Append(" Month=");
                b.Append(sMonth);
                b.Append(" Day=");
                b.Append(sDay);
                b.Append(" SS=");
                b.Append(sSampleSize);
                b.Append(" SF=");
                b.Append(sSamplingFreq);
                return b.ToString();
            }//ToString
        }//struct MDFFDataChunkHeader

    
        /// <summary>
        /// Example: 1000 ticks, 8 channels and 2-byte samples give 16000 data bytes, so Size must
        /// equal 16000 + HeadersSize, otherwise the size error is raised before the fragment is
        /// built.
        /// </summary>
        internal override bool LoadChunkData(MDFFFile mdfffile)
        {
            if (mdfffile.Fragments == null)
            {
                mdfffile.Fragments = new System.Collections.Generic.List<MDFFFragment>();
            }

            int FileChunkHeaderSize = Marshal.SizeOf(typeof(MDFFFile.MDFF_FileChunkHeader));
            int DataInfoSize = Marshal.SizeOf(typeof(MDFFDataChunkHeader));
            int HeadersSize = FileChunkHeaderSize + DataInfoSize + 4;
            byte[] headers = new byte[HeadersSize];
            stream.Position = this.Position;
            stream.Read(headers, 0, headers.Length);


            // The data header sits after the chunk header and the 4 bytes that follow it.
            uint p = (uint)FileChunkHeaderSize + 4;
            MDFFDataChunkHeader Di = BinarySerializer.ReadStruct<MDFFDataChunkHeader>(headers, (int)p);

            // The product is computed in long arithmetic and then cast to uint.
            uint FragmentDataLength = (uint)(Di.iDataNumber * Di.sChanNmb * Di.sSampleSize);
            //контрольное значение. равно стандартному заголовку + тикам + стимулам файла. 
            //По видимому, контроль целостности хвоста
            uint c = (uint)Size;
            if (c != FragmentDataLength + HeadersSize)
            {
                CommonProc.RaiseEncodedException(StructureErrorCode, "Data fragment size check error (" + FragmentDataLength.ToString() + ")", null);
            }

            var frag = new MDFFFragment();
            frag.TickOffset = Di.iDataOffset;
            frag.TickCount = Di.iDataNumber;
            frag.BytesPerSample = Di.sSampleSize;
            frag.SamplingFrequency =Di.sSamplingFreq;
            frag.ChannelCount = Di.sChanNmb;
            // Samples start right after the headers, so their stream position is the chunk
            // position plus HeadersSize.
            frag.Position = (int)(this.Position + HeadersSize);
            mdfffile.Fragments.Add(frag);

            return true;
        }//LoadChunkData
    }//class MDFFDataChunk
}//namespace Ralvidor.Converters.MDFF
