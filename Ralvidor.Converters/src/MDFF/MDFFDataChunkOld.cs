/*
 * Loads the older data record layout, which holds, in order, the input and view description, one
 * data header, the sample block and a stimulus table. The whole chunk is read into memory.
 * MDFFInputAndViewChunk consumes the first part, then the data header is checked and turned into
 * an MDFFFragment plus an MDFFLabel with the fragment name and start time. Finally the stimulus
 * records are attached to that fragment. One running offset, pos, walks the buffer, and each step
 * reports a structure error and returns false if its part would run past the buffer.
 */
using System.Runtime.InteropServices;
using Ralvidor.CommonData;
using Ralvidor.CommonData.BinarySerialization;
using Ralvidor.Essentials;


namespace Ralvidor.Converters.MDFF
{
    /// <summary>
    /// Блок записи данных. Старый формат
    /// </summary>
    unsafe class MDFFDataChunkOld : MDFFDataChunk
    {
        /// <summary>
        /// Заголовок фрагмента файла, содержащий информацию о стимулах
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Pack = 1)]
        protected struct MDFFStimFragHeader
        {
            [FieldOffset(0)]
            public uint cFragName;

            [FieldOffset(4)]
            public uint lFragSize;

            /// <summary>
            /// Number of 8-byte MDFFDatStim records that follow this 12-byte header.
            /// </summary>
            [FieldOffset(8)]
            public uint lNumberStim;

            public override string ToString()
            {
                var b = new System.Text.StringBuilder();
                b.Append(" Size=");
                b.Append(lFragSize);
                b.Append(" Number=");
                b.Append(lNumberStim);
                return b.ToString();
            }//ToString
        }//struct MDFFStimFragHeader

        [StructLayout(LayoutKind.Explicit, Pack = 1)]
        public struct MDFFDatStim
        {
            /// <summary>
            /// Start number and code become one MDFFStim; sReserved is not read.
            /// </summary>
            [FieldOffset(0)]
            public uint lStartNmb;

            [FieldOffset(4)] 
            public short sCode;

            [FieldOffset(6)] 
            public short  sReserved;
        }//struct MDFFDatStim


        /// <summary>
        /// The fragment and label are added to mdfffile before the stimulus table is checked, so a
        /// failure there returns false with both already in place.
        /// </summary>
        internal override bool LoadChunkData(MDFFFile mdfffile)
        {
            if (mdfffile.Fragments == null)
            {
                mdfffile.Fragments = new System.Collections.Generic.List<MDFFFragment>();
            }

            var InputChannels = new System.Collections.Generic.List<MDFFInputChannelData>();
            var ViewChannels = new System.Collections.Generic.List<MDFFViewChannelData>();

            int FileChunkHeaderSize = Marshal.SizeOf(typeof(MDFFFile.MDFF_FileChunkHeader));
            // The full chunk, Size bytes from Position, goes into buff because every later part is
            // parsed from memory.
            byte[] buff = new byte[this.Size];
            stream.Position = this.Position;
            stream.Read(buff, 0, buff.Length);
            // pos starts right after the chunk header.
            int pos = FileChunkHeaderSize;


            var chunk = new MDFFInputAndViewChunk();
            // The returned offset points just past the input and view data, where the data header
            // begins.
            pos = chunk.ExtractInputAndViewData(mdfffile, buff, pos);


            int DataFragment_pos = pos;
            int DataInfoSize = Marshal.SizeOf(typeof(MDFFDataChunkHeader));
            // Widening to long keeps the end-of-header check from wrapping in int arithmetic.
            if (pos < 0 || (long)pos + DataInfoSize > buff.Length)
            {
                CommonProc.RaiseEncodedException(StructureErrorCode, "Data Chunk structure size error. Invalid position", null);
                return false;
            }
            MDFFDataChunkHeader Di = BinarySerializer.ReadStruct<MDFFDataChunkHeader>(buff, pos);

            // A zero sample size is treated as 2 bytes before the range check below, which allows
            // only 1 to 4.
            if (Di.sSampleSize == 0) Di.sSampleSize = 2; //такой случай возможен в MDFFConvert_2.9.2.1

            if (Di.sSampleSize != 1 && Di.sSampleSize != 2 && Di.sSampleSize != 3 && Di.sSampleSize != 4)
            {
                CommonProc.RaiseEncodedException(StructureErrorCode, "Data Chunk structure size error. SampleSize = " + Di.sSampleSize.ToString(), null);
                return false;
            }

            // The channel count must lie in 1..40.
            if (Di.sChanNmb <= 0 || Di.sChanNmb > 40)
            {
                CommonProc.RaiseEncodedException(StructureErrorCode, "Data Chunk structure size error. sChanNmb = " + Di.sChanNmb.ToString(), null);
                return false;
        }

            uint FragmentDataLength = (uint)(Di.iDataNumber * Di.sChanNmb * Di.sSampleSize);

            var frag = new MDFFFragment();
            frag.TickOffset = Di.iDataOffset;
            frag.TickCount = Di.iDataNumber;
            frag.BytesPerSample = Di.sSampleSize;
            frag.SamplingFrequency =Di.sSamplingFreq;
            frag.ChannelCount = Di.sChanNmb;
            // Samples follow the 76-byte data header inside the chunk, so their stream position is
            // chunk Position + header offset + DataInfoSize.
            frag.Position = (int)(this.Position + DataFragment_pos + DataInfoSize);
            frag.Stims = null ; //На всякий случай зачищаем обязательно, потом грузим и чистим массив

            mdfffile.Fragments.Add(frag);
            if (mdfffile.Labels == null)
            {
                mdfffile.Labels = new System.Collections.Generic.List<MDFFLabel>();
            }

            // One label per fragment marks its start tick with the fragment name and recording
            // time; its style and colors are fixed values.
            var LB = new MDFFLabel();
            LB.Style = 4;
            LB.BackColor = 0xFFC0C0C0;
            LB.TextColor = 0xFF000000;
            try
            {
                // Milliseconds are dropped; an invalid field such as month 0 makes the DateTime
                // constructor throw, and the label time becomes DateTime.MinValue.
                System.DateTime dt = new System.DateTime(Di.sYear, Di.sMonth, Di.sDay, Di.sHour, Di.sMinute, Di.sSecond);
                LB.AbsoluteTime = dt;
            }
            catch
            {
                LB.AbsoluteTime = System.DateTime.MinValue;
            }

            LB.Name = Di.FragmentName;
            LB.Offset = frag.TickOffset;
            mdfffile.Labels.Add(LB);

            // Skips the data header and the sample block. Example: header at 500, 1000 ticks, 8
            // channels and 2 bytes give pos = 500 + 76 + 16000 = 16576, where the stimulus header
            // starts. A sum beyond int range can come out negative after the cast, and the check
            // below reports that case.
            pos = (int)(pos + DataInfoSize + FragmentDataLength);
            if (pos < 0)
            {
                CommonProc.RaiseEncodedException(StructureErrorCode, "Data Chunk structure size error. Invalid position", null);
                return false;
            }

            int StimFragmentInfoSize = Marshal.SizeOf(typeof(MDFFStimFragHeader)); //12
            int DatStimSize = Marshal.SizeOf(typeof(MDFFDatStim));// 8
            if ((long)pos + StimFragmentInfoSize > buff.Length)
            {
                CommonProc.RaiseEncodedException(StructureErrorCode, "Data Chunk structure size error. Invalid position", null);
                return false;
            }

            MDFFStimFragHeader StimFragment = BinarySerializer.ReadStruct<MDFFStimFragHeader>(buff, pos);
            int StimFragment_pos = pos;

            pos += StimFragmentInfoSize;

            // The record count times 8 must fit in the bytes left after the 12-byte header; for
            // example, 3 stimuli need 24 bytes.
            if ((long)StimFragment.lNumberStim * DatStimSize > (long)buff.Length - pos)
            {
                CommonProc.RaiseEncodedException(StructureErrorCode, "Data Chunk structure size error. lNumberStim = " + StimFragment.lNumberStim.ToString(), null);
                return false;
            }

            // Stims stays null when the table is empty.
            if (StimFragment.lNumberStim > 0)//блок информации о стимулах
            {
                if (frag.Stims == null)
                {
                    frag.Stims = new System.Collections.Generic.List<MDFFStim>();
                }//if (frag.Stims == null)
                for (int stims = 0; stims < StimFragment.lNumberStim; stims++)
                {
                    // Records are read back to back, 8 bytes apart, in file order.
                    var sd = BinarySerializer.ReadStruct<MDFFDatStim>(buff, pos);
                    pos += DatStimSize;
                    frag.Stims.Add(new MDFFStim(sd.lStartNmb, sd.sCode));
                }//for stims
            }//if(StimFragment.lNumberStim > 0)//блок информации о стимулах

            return true;
        }//LoadChunkData
    }//class MDFFDataChunkOld : MDFFDataChunk
}//namespace Ralvidor.Converters.MDFF
