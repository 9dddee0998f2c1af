/*
 * Parses one fixed-size MDFF chunk into an MDFFFile's input-channel list, view-channel list,
 * montage name and speed code. LoadChunkData reads exactly the bytes of a chunk header, a
 * main-parameter record, 32 per-channel records, a view-parameter record and a post-view record.
 * It then passes the buffer to ExtractInputAndViewData, which walks the buffer in that order using
 * BinarySerializer.ReadStruct and Marshal.SizeOf strides. The explicit-layout structs mirror those
 * records byte for byte, and the switch helpers at the end translate the file's masks, scale codes
 * and speed factors into UID, GainCode and speed-index values. The speed index is held in the
 * SpeedCode field during extraction and copied to the file afterwards, so extraction must run
 * before that copy.
 */
using Ralvidor.CommonData;
using Ralvidor.CommonData.BinarySerialization;
using Ralvidor.Essentials;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace Ralvidor.Converters.MDFF
{
    /// <summary>
    /// Chunk for single data block
    /// </summary>
    internal class MDFFInputAndViewChunk : MDFFChunkBase
    {
        /// <summary>
        /// Number of slots in every per-channel table of the chunk; a slot whose channel number
        /// equals this value is treated as empty and skipped.
        /// </summary>
        const int MAXCHANNELNMB = 32;
        /// <summary>
        ///  глобальный параметр - кодируем в "нашем" формате, чтобы обработать при сохранении
        ///  после загрузки файла сразу создаем новые view и input каналы - чтобы загрузить данные
        /// </summary>
        int SpeedCode;

        /// <summary>
        /// Main-parameter record read first after the chunk header; its fields sit back to back in
        /// bytes 0 to 27. Of these, the conversion takes only dSamplesPerSec, and the rest appear
        /// in the debug text.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Pack = 1)]
        struct MDFF6MaindataParam
        {
            /// <summary>
            /// Размер блока
            /// </summary>
            [FieldOffset(0)]
            public short sSize;
            /// <summary>
            /// Количество каналов - во всем файле
            /// </summary>
            [FieldOffset(2)]
            public short sChanNumber;
            /// <summary>
            /// Частота отцчетов
            /// </summary>
            [FieldOffset(4)]
            public double dSamplesPerSec;
            /// <summary>
            /// Байт на отсчет
            /// </summary>
            [FieldOffset(12)]
            public short sBytePerSample;
            [FieldOffset(14)]
            public short sBitPerSample;
            /// <summary>
            /// Масштаб по горизонтали 
            /// </summary>
            [FieldOffset(16)]
            public uint lHorZoomUnit;
            /// <summary>
            /// единицыизмерения по горизонтали
            /// </summary>
            [FieldOffset(20)]
            private unsafe fixed Byte cHorUnitName[8];
            /// <summary>
            /// Decodes the 8-byte horizontal unit field through StringOperations.DecodeString; the
            /// fixed statement pins the inline buffer so its address can be passed.
            /// </summary>
            public string UnitName
            {
                get
                {
                    unsafe
                    {
                        fixed (byte* src = cHorUnitName) return StringOperations.DecodeString(src, 8);
                    }
                }
            }



            /// <summary>
            /// One-line dump written to the console when MDFFFile.ConvertDebugMode is set.
            /// </summary>
            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(" S=");
                sb.Append(sSize);
                sb.Append(" CH=");
                sb.Append(sChanNumber);
                sb.Append(" SS=");
                sb.Append(dSamplesPerSec);
                sb.Append(" by=");
                sb.Append(sBytePerSample);
                sb.Append(" bi=");
                sb.Append(sBitPerSample);
                sb.Append(" unit=");
                sb.Append(lHorZoomUnit);
                sb.Append(" un=");
                sb.Append(UnitName);

                return sb.ToString();
            }
        }
        /// <summary>
        /// View-parameter record that follows the 32 channel records; each 32-entry array holds one
        /// value per view slot. The offsets pack the arrays with no gaps: dHigh starts at 41 and
        /// spans 32 × 8 = 256 bytes, so dLow starts at 297, and ulSecondChannel ends at byte 937.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Pack = 1)]
        struct MDFF6ViewParam
        {
            [FieldOffset(0)]
            public short iSize;
            [FieldOffset(2)]
            public int iGridStyle;
            /// <summary>
            /// Speed factor that GetGARLARASpeedIndex turns into the stored SpeedCode.
            /// </summary>
            [FieldOffset(6)]
            public short sSpeedCode;
            [FieldOffset(8)]
            public byte ucCalibr; 
            /// <summary>
            /// Масштаб по вертикали 
            /// </summary>
            [FieldOffset(9)]
            private unsafe fixed Byte ucScale[MAXCHANNELNMB];
            [FieldOffset(41)]
            private unsafe fixed double dHigh[MAXCHANNELNMB];
            [FieldOffset(297)]
            private unsafe fixed double dLow[MAXCHANNELNMB];
            [FieldOffset(553)]
            public unsafe fixed Byte ucNotch[MAXCHANNELNMB];
            [FieldOffset(585)]
            public unsafe fixed Byte ucStatus[MAXCHANNELNMB];
            [FieldOffset(617)]
            public unsafe fixed Byte ucIsGroup[MAXCHANNELNMB];
            [FieldOffset(649)]
            public unsafe fixed Byte ucFirstChan[MAXCHANNELNMB];
            /// <summary>
            /// Reference names stored as 32 consecutive 4-byte slots, one per view slot.
            /// </summary>
            [FieldOffset(681)]
            private unsafe fixed Byte cRefName[32 * 4];
            /// <summary>
            /// Per-slot bit mask of the reference electrode; GetMDFXRUID maps single-bit values to
            /// UIDs.
            /// </summary>
            [FieldOffset(809)]
            public unsafe fixed uint ulSecondChannel[32];

            /// <summary>
            /// The Get accessors read slot Index of their array through a pinned pointer, which
            /// does no range check, so Index must stay within 0 to 31, as in the loop of
            /// ExtractInputAndViewData.
            /// </summary>
            public byte GetScale(int Index)
            {
                unsafe
                {
                    fixed (byte* scale = ucScale) return (byte)scale[Index];
                }
            }

            public double GetHigh(int Index)
            {
                unsafe
                {
                    fixed (double* high = dHigh) return (double)high[Index];
                }
            }
            public double GetLow(int Index)
            {
                unsafe
                {
                    fixed (double* low = dLow) return (double)low[Index];
                }
            }
            public byte GetNotch(int Index)
            {
                unsafe
                {
                    fixed (byte* notch = ucNotch) return (byte)notch[Index];
                }
            }
            public byte GetStatus(int Index)
            {
                unsafe
                {
                    fixed (byte* status = ucStatus) return (byte)status[Index];
                }
            }
            public byte GetGroup(int Index)
            {
                unsafe
                {
                    fixed (byte* Group = ucIsGroup) return (byte)Group[Index];
                }
            }
            public byte GetFirst(int Index)
            {
                unsafe
                {
                    fixed (byte* First = ucFirstChan) return (byte)First[Index];
                }
            }

            /// <summary>
            /// Decodes the whole 128-byte name area as one string; only ToString uses it.
            /// </summary>
            public string RefNames
            {
                get
                {
                    unsafe
                    {
                        fixed (byte* src = cRefName) return StringOperations.DecodeString(src, 32 * 4); // для каждого * = 4
                    }
                }
            }

            /// <summary>
            /// Decodes just the 4 bytes of one slot: for Index 3 that is bytes 12 to 15 of
            /// cRefName, offset 693 in the record.
            /// </summary>
            public string GetRefName(int Index)
            {
                unsafe
                {
                    fixed (byte* src = cRefName) return (StringOperations.DecodeString((src + Index * 4), 4));
                }
            }
            public uint GetSecond(int Index)
            {
                unsafe
                {
                    fixed (uint* second = ulSecondChannel) return second[Index];
                }
            }


            /// <summary>
            /// Multi-line debug dump: a header line, then one line per slot with each array's
            /// value, then the reference names.
            /// </summary>
            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(" S=");
                sb.Append(iSize);
                sb.Append(" grid=");
                sb.Append(iGridStyle);
                sb.Append(" Sp=");
                sb.Append(sSpeedCode);
                sb.Append(" uccal=");
                sb.Append(ucCalibr);
                sb.AppendLine("");
                for (int ch = 0; ch < MAXCHANNELNMB; ch++)
                {
                    sb.Append(" sc =");
                    unsafe
                    {
                        fixed (byte* scale = ucScale) sb.Append(scale[ch]);
                    }
                    sb.Append(" hi =");
                    unsafe
                    {
                        fixed (double* high = dHigh) sb.Append((double)high[ch]);
                    }
                    sb.Append(" low =");
                    unsafe
                    {
                        fixed (double* low = dLow) sb.Append((double)low[ch]);
                    }
                    sb.Append(" not =");
                    unsafe
                    {
                        fixed (byte* notch = ucNotch) sb.Append((byte)notch[ch]);
                    }
                    sb.Append(" st =");
                    unsafe
                    {
                        fixed (byte* status = ucStatus) sb.Append((byte)status[ch]);
                    }
                    sb.Append(" gr =");
                    unsafe
                    {
                        fixed (byte* Group = ucIsGroup) sb.Append((byte)Group[ch]);
                    }
                    sb.Append(" first =");
                    unsafe
                    {
                        fixed (byte* First = ucFirstChan) sb.Append((byte)First[ch]);
                    }
                    sb.Append(" second =");
                    unsafe
                    {
                        fixed (uint* second = ulSecondChannel) sb.Append(second[ch]);
                    }
                    sb.AppendLine("");
                }
                sb.Append(RefNames);
                sb.AppendLine("");
                return sb.ToString();
            }
        }

        /// <summary>
        /// Per-channel input record, 76 bytes of fields repeated 32 times after the main
        /// parameters; each copy is read at its own offset whether or not it yields a channel.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Pack = 1)]
        struct MDFFDatCahnnel
        {
            [FieldOffset(0)]
            public short sSize;
            [FieldOffset(2)]
            private unsafe fixed Byte cChName[8];
            public string Name
            {
                get
                {
                    unsafe
                    {
                        fixed (byte* src = cChName) return StringOperations.DecodeString(src, 8);
                    }
                }
            }

            /// <summary>
            /// Channel number; the value 32 marks an empty record and suppresses the input channel,
            /// any other value goes to GetMDFXUID.
            /// </summary>
            [FieldOffset(10)]
            public short sImpChanNmb;
            /// <summary>
            /// Narrowed to float and copied into UnitsPerSample of the input channel.
            /// </summary>
            [FieldOffset(12)]
            public double dUnitsPerSample;
            [FieldOffset(20)]
            public double dVertZoomUnit;
            [FieldOffset(28)]
            private unsafe fixed Byte cVertUnitName[8];
            public string UnitName
            {
                get
                {
                    unsafe
                    {
                        fixed (byte* src = cVertUnitName) return StringOperations.DecodeString(src, 8);
                    }
                }
            }
            [FieldOffset(36)]
            public short sImpAmplif; // 1 2 
            /// <summary>
            /// The high and low frequencies here become High and Low of the input channel; a low
            /// value of exactly 70 also switches FSI.
            /// </summary>
            [FieldOffset(38)]
            public double dImpHiFreq;
            [FieldOffset(46)]
            public uint lImpLowFreq;
            [FieldOffset(50)]
            public byte bNotch;
            [FieldOffset(51)]
            public short sTheta;
            [FieldOffset(53)]
            public short sPhi;
            [FieldOffset(55)]
            public uint sImpGenFreq;
            [FieldOffset(59)]
            public byte ucType;
            [FieldOffset(60)]
            public uint lRes1;
            [FieldOffset(64)]
            public uint lRes2;
            [FieldOffset(68)]
            public double dRes3;


            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(" S=");
                sb.Append(sSize);
                sb.Append(" CH=");
                sb.Append(sImpChanNmb);
                sb.Append(" ups=");
                sb.Append(dUnitsPerSample);
                sb.Append(" un=");
                sb.Append(UnitName);
                sb.Append(" hi=");
                sb.Append(dImpHiFreq);
                sb.Append(" low=");
                sb.Append(lImpLowFreq);
                sb.Append(" notch=");
                sb.Append(bNotch);
                sb.Append(" thera=");
                sb.Append(sTheta);
                sb.Append(" phi=");
                sb.Append(sPhi);
                sb.Append(" notvh=");
                sb.Append(bNotch);
                sb.Append(" type=");
                sb.Append(ucType);

                return sb.ToString();
            }
        }

        /// <summary>
        /// Trailing record: a 40-byte montage name followed by 11 bytes that count toward the
        /// record size and so toward the final position.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Pack = 1)]
        struct MDFF6PostView
        {
            [FieldOffset(0)] private unsafe fixed Byte cViewName[40];
            public string Name
            {
                get
                {
                    unsafe
                    {
                        fixed (byte* src = cViewName) return StringOperations.DecodeString(src, 40);
                    }
                }
            }
            [FieldOffset(40)] private unsafe fixed Byte cRes[11];

            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(" name=");
                sb.Append(this.Name);

                return sb.ToString();
            }
        }

        /// <summary>
        /// Decodes the records from buff starting at pos, which points just past the chunk header,
        /// and returns the position after the post-view record. Both channel lists of ffile are
        /// created or cleared before filling, so a repeated call replaces rather than appends. buff
        /// must hold every record; LoadChunkData ensures this by sizing it from the same structs.
        /// </summary>
        public int ExtractInputAndViewData(MDFFFile ffile, byte[] buff, int pos)
        {
            MDFF6MaindataParam md = BinarySerializer.ReadStruct<MDFF6MaindataParam>(buff, pos);
            // Marshal.SizeOf values act as record strides, so the struct layouts decide where each
            // following record is read.
            int MdSize = Marshal.SizeOf(typeof(MDFF6MaindataParam));

            MDFFDatCahnnel[] chs = new MDFFDatCahnnel[MAXCHANNELNMB];
            int DCSize = Marshal.SizeOf(typeof(MDFFDatCahnnel));

            // convert
            if (ffile.InputChannels == null)
                ffile.InputChannels = new List<MDFFInputChannelData>();
            else ffile.InputChannels.Clear();
            // convert Input channel data
            Int32 DataIndex = 0;
            pos += MdSize;
            // All 32 records advance pos by DCSize, skipped ones included, so the view record is
            // always found MdSize + 32 × DCSize past the header.
            for (int i = 0; i < MAXCHANNELNMB; i++)
            {
                chs[i] = BinarySerializer.ReadStruct<MDFFDatCahnnel>(buff, pos);
                if (MDFFFile.ConvertDebugMode) Console.WriteLine(chs[i]);

                if (chs[i].sImpChanNmb != MAXCHANNELNMB)
                {
                    // DataIndex counts only kept channels: if slots 0 and 2 are used and slot 1
                    // holds 32, they get DataIndex 0 and 1.
                    MDFFInputChannelData inC = new MDFFInputChannelData();
                    // The channel number is mapped to a UID first, and GetAlign then keys on that
                    // UID.
                    inC.ID = (UID)this.GetMDFXUID(chs[i].sImpChanNmb);
                    inC.Align = this.GetAlign(inC.ID); // byte
                    // Truncating cast: 499.9 samples per second becomes 499.
                    inC.SamplingFrequency = (int)md.dSamplesPerSec;
                    // Bytes per sample and the calibration values are fixed here, not taken from
                    // the main record.
                    inC.BytesPerSample = 2;
                    inC.CalGain = 0;
                    inC.CalOffset = 0;
                    inC.CalGain2 = 0;
                    inC.DataIndex = DataIndex++;
                    inC.High = chs[i].dImpHiFreq;
                    inC.Low = chs[i].lImpLowFreq;
                    inC.Notch = chs[i].bNotch;
                    // FSI is 4 unless the record's low value is exactly 70, in which case it
                    // becomes 5.
                    inC.FSI = 4; // EEG MDef->EGGAND_SP_NM;  //SP_NMASK
                    if (inC.Low == 70) inC.FSI = 5;
                    inC.UnitsPerSample = (float)chs[i].dUnitsPerSample;  // daya inmcrovolts 
                    inC.Theta = chs[i].sTheta;
                    inC.Phi = chs[i].sPhi;


                    ffile.InputChannels.Add(inC);
                }
                pos += DCSize;
            }


            // convert view channel data
            MDFF6ViewParam vd = BinarySerializer.ReadStruct<MDFF6ViewParam>(buff, pos);
            int ViewSize = Marshal.SizeOf(typeof(MDFF6ViewParam));

            if (ffile.ViewChannels == null)
                ffile.ViewChannels = new List<MDFFViewChannelData>();
            else ffile.ViewChannels.Clear();

            if (MDFFFile.ConvertDebugMode)
                Console.WriteLine(vd.ToString());

            // The speed index waits in the field until LoadChunkData copies it to the file after
            // this method returns.
            SpeedCode = GetGARLARASpeedIndex(vd.sSpeedCode);

            // Only the view record itself advances pos; the per-slot view data comes from its
            // arrays, so the loop below moves nothing.
            pos += ViewSize;
            for (int i = 0; i < MAXCHANNELNMB; i++)
            {
                // ucFirstChan holds the slot's channel number; as with input records, 32 means the
                // slot is empty.
                short VChNmb = vd.GetFirst(i);

                if (VChNmb != MAXCHANNELNMB)
                {
                    //Create View channel 
                    MDFFViewChannelData vC = new MDFFViewChannelData();
                    // Uses the same mapping as input channels, so view and input IDs come from one
                    // source.
                    vC.ID = this.GetMDFXUID(VChNmb);
                    // Reference UID from the slot's bit mask, group byte and 4-byte name, in the
                    // precedence set out at GetMDFXRUID.
                    vC.REF_ID = this.GetMDFXRUID(vd.GetSecond(i), vd.GetGroup(i), vd.GetRefName(i));
                    // Any nonzero status shows the channel.
                    vC.Displayed = (vd.GetStatus(i) > 0) ? (byte)1 : (byte)0;
                    vC.Color = (uint)0;
                    vC.GainIndex = (int)this.GetGARLARAGainCode(vd.GetScale(i));  // Gcode
                    vC.GShift = 0;
                    // Low snaps to fixed steps: above 50 gives 70, 30 up to below 50 gives 30, 10
                    // up to below 30 gives 15. Exactly 50 and anything below 10 pass unchanged;
                    // for example 35 becomes 30, 12 becomes 15, and 5 stays 5. Once set to 70, no
                    // later range matches.
                    double d = vd.GetLow(i);
                    if (d > 50)
                    {
                        d = 70;
                    }
                    if (d >= 30 && d < 50)
                    {
                        d = 30;
                    }
                    if (d >= 10 && d < 30)
                    {
                        d = 15;
                    }
                    vC.Low = d;

                    // High snaps likewise: above 0 and below 0.05 gives 0.03, 0.1 up to below 0.2
                    // gives 0.1, and above 0.3 but below 1 gives 0.5 unless it is exactly 0.8,
                    // which gives 0.3. Values from 0.05 to below 0.1, from 0.2 to 0.3, and 1 or
                    // more are kept; for example 0.16 becomes 0.1 and 0.6 becomes 0.5.
                    double d2 = vd.GetHigh(i);
                    if (d2 > 0 && d2 < 0.05) d2 = 0.03;
                    if (d2 >= 0.1 && d2 < 0.2) d2 = 0.1;
                    if (d2 > 0.3 && d2 < 1)
                    {
                        if (d2 == 0.8) d2 = 0.3; else d2 = 0.5;
                    }

                    vC.High = d2;
                    // Both the codes listed below and the frequencies 50 and 60 themselves are
                    // accepted; any other value leaves Notch at 0.
                    double d4 = vd.GetNotch(i);
                    vC.Notch = 0;
                    vC.Flags = 1 | 0; //MDEF
                    //0 - notched off  
                    //1 - 50 Hz; 
                    if (d4 == 1 || d4 == 50) vC.Notch = 50;
                    //2 - 60 Hz.
                    if (d4 == 2 || d4 == 60) vC.Notch = 60;

                    ffile.ViewChannels.Add(vC);
                }
            }

            // The post-view record starts right after the view record; its decoded name becomes
            // the montage name.
            MDFF6PostView pw = BinarySerializer.ReadStruct<MDFF6PostView>(buff, pos);
            int PwSize = Marshal.SizeOf(typeof(MDFF6PostView));

            ffile.MontageName = pw.Name;

            if (MDFFFile.ConvertDebugMode)
                Console.WriteLine(pw.ToString());

            // pos now points past the last record, exactly where LoadChunkData's buffer ends.
            pos += PwSize;

            return pos;
        }
        /// <summary>
        /// Загрузка
        /// </summary>
        /// <param name="file"></param>
        internal override Boolean LoadChunkData(MDFFFile file)
        {

            // The buffer starts at the chunk's position, header included, which is why extraction
            // later begins at hS.
            int hS = Marshal.SizeOf(typeof(MDFFFile.MDFF_FileChunkHeader));
            // needed is the exact byte count of all records in the order ExtractInputAndViewData
            // reads them; a shorter chunk is rejected before anything in file changes.
            int needed = hS
                + Marshal.SizeOf(typeof(MDFF6MaindataParam))
                + MAXCHANNELNMB * Marshal.SizeOf(typeof(MDFFDatCahnnel))
                + Marshal.SizeOf(typeof(MDFF6ViewParam))
                + Marshal.SizeOf(typeof(MDFF6PostView));
            if (this.Size < needed) return false;
            byte[] buff = new byte[needed];
            stream.Position = this.Position;
            int read = 0;
            // Loops because Stream.Read may return fewer bytes than asked; a return of 0 means the
            // stream ended early, and the load fails with the file's lists untouched.
            while (read < buff.Length)
            {
                int n = stream.Read(buff, read, buff.Length - read);
                if (n <= 0) return false;
                read += n;
            }
            int pos = hS;
            pos = ExtractInputAndViewData(file, buff, pos);
            // Copied only after extraction, which is where SpeedCode gets its value.
            file.SpeedCode_ = SpeedCode;
            return true;
        }


        #region Converting for MDFF

        /// <summary>
        /// Gives each listed electrode UID the value 1 or 2; A1, ROC and every unlisted UID get 0.
        /// </summary>
        int GetAlign(UID uid)
        {
            switch (uid)
            {
                case UID.FP1: return 1;
                case UID.FP2: return 2;
                case UID.F7: return 1;
                case UID.F3: return 1;
                case UID.FZ: return 1;
                case UID.F4: return 2;
                case UID.F8: return 2;
                case UID.T3: return 1;
                case UID.C3: return 1;
                case UID.CZ: return 2;
                case UID.C4: return 2;
                case UID.T4: return 2;
                case UID.T5: return 1;
                case UID.P3: return 1;
                case UID.PZ: return 1;
                case UID.P4: return 2;
                case UID.T6: return 2;
                case UID.O2: return 1;
                case UID.A2: return 2;
                case UID.A1: return 0;
                case UID.O1: return 2;
                case UID.A1A2: return 2;
                case UID.ROC: return 0;
                default: return 0;
            }
        }

        /// <summary>
        /// With Group 0, a single-bit SecondChannel selects an electrode (0x400 gives C4,
        /// 0x80000000 gives ROC), and 0 gives NONE. Any other mask, such as 0x5 with two bits set,
        /// falls to the name: AA, AVL or AVR compared after ToUpper, else AV. A nonzero Group gives
        /// AVR_GROUP for 64 and AVL_GROUP for 128; for other groups, the name AA gives AA, else
        /// UNKNOWN.
        /// </summary>
        UID GetMDFXRUID(UInt32 SecondChannel, byte Group, String RefName)
        {
            if (Group == 0)
            {
                switch (SecondChannel)
                {
                    case 0x00: return UID.NONE;
                    case 0x01: return UID.FP1;
                    case 0x02: return UID.FP2;
                    case 0x04: return UID.F7;
                    case 0x08: return UID.F3;
                    case 0x10: return UID.FZ;
                    case 0x20: return UID.F4;
                    case 0x40: return UID.F8;
                    case 0x80: return UID.T3;
                    case 0x100: return UID.C3;
                    case 0x200: return UID.CZ;
                    case 0x400: return UID.C4;
                    case 0x800: return UID.T4;
                    case 0x1000: return UID.T5;
                    case 0x2000: return UID.P3;
                    case 0x4000: return UID.PZ;
                    case 0x8000: return UID.P4;
                    case 0x10000: return UID.T6;
                    case 0x20000: return UID.O2;
                    case 0x40000: return UID.A2;
                    case 0x80000: return UID.A1;
                    case 0x100000: return UID.O1;
                    case 0x200000: return UID.A1A2;
                    case 0x80000000: return UID.ROC;
                    default:
                        {
                            if (RefName.ToUpper() == "AA") return UID.AA;
                            if (RefName.ToUpper() == "AVL") return UID.AVL;
                            if (RefName.ToUpper() == "AVR") return UID.AVR;
                            return UID.AV;
                        }
                }
            }
            else
            {
                if (Group == (byte)64) return UID.AVR_GROUP;
                if (Group == (byte)128) return UID.AVL_GROUP;
            }
            if (RefName.ToUpper() == "AA") return UID.AA;

            return UID.UNKNOWN;
        }
        /// <summary>
        /// Maps the speed factors 1, 2, 4, 8, 16 and 32 onto indices 7 down to 2, each doubling
        /// lowering the index by one; for example 16 gives 3. Any other factor gives 4, the same as
        /// factor 8.
        /// </summary>
        int GetGARLARASpeedIndex(int SpeedFactor)
        {
            switch (SpeedFactor)
            {
                case 1: return 7;
                case 2: return 6;
                case 4: return 5;
                case 8: return 4;
                case 16: return 3;
                case 32: return 2;
            }
            return 4;
        }



        /// <summary>
        /// Scale codes 0 to 10 map to G25 through G275 in steps of 25; any other code gives G200,
        /// the same as code 7.
        /// </summary>
        GainCode GetGARLARAGainCode(byte MDFFGainCode)
        {
            switch (MDFFGainCode)
            {
                case 0: return GainCode.G25;
                case 1: return GainCode.G50;
                case 2: return GainCode.G75;
                case 3: return GainCode.G100;
                case 4: return GainCode.G125;
                case 5: return GainCode.G150;
                case 6: return GainCode.G175;
                case 7: return GainCode.G200;
                case 8: return GainCode.G225;
                case 9: return GainCode.G250;
                case 10: return GainCode.G275;
            }
            return GainCode.G200;

        }


        #endregion
    }
}
