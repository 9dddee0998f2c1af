/*
 * Reads the labels chunk of an MDFF file and turns its fixed-size binary label records into
 * MDFFLabel objects on the MDFFFile. LoadChunkData reads the chunk from the stream at Position
 * into a buffer, skips the chunk header and a four-byte description length, and passes the buffer
 * to ExtractLabelChunkData. That method lays the MDFF7UserLabel struct over each record and keeps
 * only types 2 and 3. It maps their flag bits to style, interval and link settings and cleans the
 * name with ExcludeCodes. A comment record with one exact flag value becomes no label but sets
 * MontageLabelName, which LoadChunkData copies to the file after extraction.
 */
using Ralvidor.CommonData;
using Ralvidor.CommonData.BinarySerialization;
using Ralvidor.Essentials;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace Ralvidor.Converters.MDFF
{
    class MDFFLabelsChunk : MDFFChunkBase
    {
        /// <summary>
        /// Set by ExtractLabelChunkData from a type-16 record whose flags equal 0x100001; a later
        /// match overwrites an earlier one, and it stays empty if no record matches.
        /// </summary>
        string MontageLabelName = "";

        // BSlabelMode enum
        const ushort FMNM_NORMAL = 0; // normal (non-transparent) label
        const ushort FMNM_SEMITRANSPARENT = 1; // semi-transparent label

        // BSlabelType enum
        const ushort labNORMAL = 2;
        /// <summary>
        /// labINTERVAL and labFREQPERIOD share the value 3, so a type-3 record passes the type test
        /// and can then also take the frequency branch.
        /// </summary>
        const ushort labINTERVAL = 3;
        const ushort labFREQPERIOD = 3;
        const ushort labCOMMENT = 16;

        // BSlabelFlags enum
        const char BSLF_INT_MASK = (char)00002;
        const char BSLF_EXT_MASK = (char)00004;
        const char BSLF_UNDERGROUND = (char)00008;

        // BSlabelOption enum
        const char BSLP_INT_CONT = (char)0x00004000;

        /// <summary>
        /// Channel UID given to labels whose sChID lacks the BSLP_INT_CONT bit.
        /// </summary>
        const ushort GLOBALCHID = (ushort)990;

        // Verified for MDF7m v.1.12.2.5247
        [StructLayout(LayoutKind.Explicit, Pack = 1)]
        unsafe struct MDFF7UserLabel
        {
            /// <summary>
            /// Overlaid on the raw bytes by BinarySerializer.ReadStruct; the reserved block ends
            /// the record at offset 134, and ExtractLabelChunkData requires each record's Size
            /// field to equal Marshal.SizeOf of this struct.
            /// </summary>
            [FieldOffset(0)]
            public short Size;
            [FieldOffset(2)]
            public hb cName;//[BSlabelLen];
            [FieldOffset(66)]
            public short FundamentalType;
            [FieldOffset(68)]
            public short sChID;
            [FieldOffset(70)]
            public uint ColorBack;
            [FieldOffset(74)]
            public uint ColorTxt;
            [FieldOffset(78)]
            public uint Offset;
            [FieldOffset(82)]
            public uint Length;
            /// <summary>
            /// PackedTime1 and PackedTime2 are the two 32-bit halves of one 64-bit value that
            /// AbsoluteTime rebuilds.
            /// </summary>
            [FieldOffset(86)]
            uint PackedTime1;
            [FieldOffset(90)]
            uint PackedTime2;
            [FieldOffset(94)]
            public int iLabelID;
            [FieldOffset(98)]
            public int iLabelFlags;
            [FieldOffset(102)]
            public short AltHeight;
            [FieldOffset(104)]
            hc Reserved;



            /// <summary>
            /// Takes a pointer to the first byte of the 64-byte cName block and passes it with a
            /// length of 64 to StringOperations.DecodeString.
            /// </summary>
            public string Name { get { fixed (byte* ptr = &cName.FixedElementField) return StringOperations.DecodeString(ptr, 64); } }
            public DateTime AbsoluteTime
            {
                get
                {
                    // Loads a1 into the first four bytes and a2 into the next four of the shared
                    // 8-byte field, then reads them back as one long for DateTime.FromBinary.
                    TimeStampConvert tsc = new TimeStampConvert() { a1 = this.PackedTime1, a2 = this.PackedTime2 };
                    return DateTime.FromBinary(tsc.l);
                }
            }

            /// <summary>
            /// Single-byte field padded by the layout to 64 bytes, so the struct fills offsets 2 to
            /// 65 and FixedElementField marks where the name bytes begin.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Size = 64)]
            [UnsafeValueType]
            public struct hb
            {
                public byte FixedElementField;
            }
            /// <summary>
            /// 30-byte padding block that brings the record to its full marshaled size.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Size = 30)]
            [UnsafeValueType]
            public struct hc
            {
                public byte FixedElementField;
            }

            /// <summary>
            /// Builds a one-line dump of the record, printed only when MDFFFile.ConvertDebugMode is
            /// set.
            /// </summary>
            public override string ToString()
            {
                StringBuilder str = new StringBuilder();
                str.Append(" Name=");
                str.Append(Name);
                str.Append(" T=");
                str.Append(FundamentalType);
                str.Append(" chid=");
                str.Append(sChID.ToString("X8"));
                str.Append(" Off=");
                str.Append(Offset);
                str.Append(" Len=");
                str.Append(Length);
                str.Append(" CBACK=");
                str.Append(ColorBack.ToString("X8"));
                str.Append(" CTEXT=");
                str.Append(ColorTxt.ToString("X8"));
                str.Append(" LID=");
                str.Append(iLabelID);
                str.Append(" LF=");
                str.Append(iLabelFlags.ToString("X8"));
                str.Append(" AH=");
                str.Append(AltHeight);
                str.Append(" TIME=");
                str.Append(AbsoluteTime);

                return str.ToString();
            }
        }

        /// <summary>
        /// Explicit layout puts d, l and the a1/a2 pair over the same eight bytes, so writing the
        /// halves and reading l reinterprets them without arithmetic.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Pack = 1)]
        struct TimeStampConvert
        {
            [FieldOffset(0)]
            public double d;
            [FieldOffset(0)]
            public long l;
            [FieldOffset(0)]
            public uint a1;
            [FieldOffset(4)]
            public uint a2;
        }


        /// <summary>
        /// Removes each '%' together with the character after it, then turns '/' and '\' into
        /// spaces; returns true if at least one pair was removed. For example, "A%1B/C" becomes "AB
        /// C" and returns true, while a '%' that is the last character stops the loop and remains.
        /// </summary>
        bool ExcludeCodes(ref string str)
        {
            bool inserted = false;
            while (true)
            {
                int ind = str.IndexOf("%");
                if (ind == -1) break;
                if (ind + 1 < str.Length)
                {
                    str = str.Remove(ind, 2);
                    inserted = true;
                }
                else break;
            }

            str = str.Replace('/', ' ');
            str = str.Replace('\\', ' ');
            return inserted;
        }

        /// <summary>
        /// Reads two shorts, then the record count, then that many records starting at pos, adding
        /// each kept label to Labels; returns the position after the last record read.
        /// </summary>
        protected int ExtractLabelChunkData(List<MDFFLabel> Labels, byte[] buff, int pos)
        {

            short Flags = GetShort(buff, pos); pos += 2;
            short Version = GetShort(buff, pos); pos += 2;
            int UserLabelsCount = GetInt(buff, pos); pos += 4;

            int usersize = Marshal.SizeOf(typeof(MDFF7UserLabel));
            for (int i = 0; i < UserLabelsCount; ++i)
            {
                // Stops before reading past the end of the buffer: a record needs usersize bytes
                // from pos.
                if (pos < 0 || pos > buff.Length - usersize)
                {
                    CommonProc.RaiseEncodedException(838874114u, "Label structure size error", null);
                    break;
                }
                // Each record begins with its own size; a mismatch means the layout does not match
                // MDFF7UserLabel, so parsing stops.
                short actsize = GetShort(buff, pos);
                if (actsize != usersize)
                {
                    CommonProc.RaiseEncodedException(838874114u, "Label structure size error", null);
                    break;
                }

                MDFF7UserLabel micro_label = BinarySerializer.ReadStruct<MDFF7UserLabel>(buff, pos);
                if (MDFFFile.ConvertDebugMode) Console.WriteLine(micro_label.ToString());

                MDFFLabel lab = null;
                if (
                    (micro_label.FundamentalType == labNORMAL) ||
                    (micro_label.FundamentalType == labINTERVAL)
                    )
                {
                    lab = new MDFFLabel();
                    lab.Name = micro_label.Name;
                    lab.TextColor = micro_label.ColorTxt;
                    lab.BackColor = micro_label.ColorBack;
                    lab.Offset = micro_label.Offset;
                    // Length stays 0 unless the interval bit below sets it.
                    lab.Length = 0;
                    lab.AbsoluteTime = micro_label.AbsoluteTime;

                    // Only bits 0x1 and 0x20000 decide the style: 0 gives style 0, 0x1 gives style
                    // 1, both give style 2, and 0x20000 alone matches no case and leaves Style as
                    // MDFFLabel sets it.
                    switch (micro_label.iLabelFlags & 0x00020001)
                    {
                        case FMNM_NORMAL:
                            lab.Style = 0;
                            break;
                        case FMNM_SEMITRANSPARENT:
                            lab.Style = 1;
                            break;
                        case 0x00020001:
                            lab.Style = 2;

                            break;
                    }
                    lab.Intervalled = false;
                    if ((micro_label.iLabelFlags & (0x00010000)) != 0)
                    {
                        lab.Intervalled = true;
                        lab.Length = micro_label.Length;
                    }
                    // BSLF_UNDERGROUND is decimal 8 here, so it tests bit 0x8.
                    if (((micro_label.iLabelFlags & BSLF_UNDERGROUND) != 0))
                    {
                        lab.Underground = true;
                    }

                    lab.channellinkUID = (UID)GLOBALCHID;
                    // sChID is a short; with bit 0x4000 set, the low 12 bits give the channel UID
                    // (0x4005 gives UID 5, LinkModeAll, Alt1 0); otherwise the label is tied to
                    // GLOBALCHID and the raw value becomes Alt1, with AltHeight in Alt2.
                    uint chid = (uint)micro_label.sChID;
                    if ((chid & (uint)BSLP_INT_CONT) != 0)
                    {
                        lab.LinkMode = MDFFLabel.LinkModeAll;
                        lab.channellinkUID = (UID)(int)(chid & 0xfff);
                        lab.Alt1 = 0;
                    }
                    else
                    {
                        lab.LinkMode = 0;
                        lab.channellinkUID = (UID)GLOBALCHID;
                        lab.Alt1 = (int)chid;
                        lab.Alt2 = micro_label.AltHeight;
                    }

                    // Runs after the channel step and overrides its LinkMode: bit 0x2 gives
                    // Select, bit 0x4 gives Record, both give 0, and neither keeps the earlier
                    // value.
                    switch (micro_label.iLabelFlags & (BSLF_INT_MASK | BSLF_EXT_MASK))
                    {
                        case 2:
                            lab.LinkMode = MDFFLabel.LinkModeSelect;
                            break;
                        case 4:
                            lab.LinkMode = MDFFLabel.LinkModeRecord;
                            break;
                        case 6:
                            lab.LinkMode = 0;
                            break;
                    }
                    // Name cleaning comes after the style switch, so a removed '%' code forces
                    // style 4 over styles 0 to 2.
                    if (ExcludeCodes(ref lab.Name))
                    {
                        lab.Style = 4;
                    }

                    // A type-3 record whose iLabelID is not 2 becomes style 3, and its Length is
                    // shown as text in place of the name; Length 50 gives "50 " followed by
                    // CommonStrings.Herz.
                    if ((micro_label.FundamentalType == labFREQPERIOD) && (micro_label.iLabelID != 2))
                    {
                        lab.Style = 3;
                        lab.Name = micro_label.Length.ToString() + " " + CommonStrings.Herz;
                    }
                }
                else
                {
                    if (
                        (micro_label.FundamentalType == labCOMMENT) &&
                        (micro_label.iLabelFlags == 0x100001)
                        )
                    {
                        MontageLabelName = micro_label.Name;
                    }
                }

                // Advances by the record's own size even for skipped records, so the next record
                // is read from the right place.
                pos += actsize;
                if (lab != null)
                    Labels.Add(lab);
            }

            return pos;
        }


        /// <summary>
        /// Replaces file.Labels with a new list, so labels from any earlier load are dropped.
        /// </summary>
        internal override bool LoadChunkData(MDFFFile file)
        {
            file.Labels = new List<MDFFLabel>();

            int hs = Marshal.SizeOf(typeof(MDFFFile.MDFF_FileChunkHeader));

            byte[] buff = new byte[this.Size];
            this.stream.Position = this.Position;
            this.stream.Read(buff, 0, buff.Length);

            // Labels start after the chunk header and a 4-byte description length.
            int pos = hs + 4; // Chunk header + Description length

            pos = ExtractLabelChunkData(file.Labels, buff, pos);
            // Must follow extraction, since MontageLabelName is only set while records are parsed.
            file.MontageName = MontageLabelName; // unique for MDFF file

            return true;
        }
    }


}
