/*
 * Reads the older labels chunk layout into MDFFLabel objects on the MDFFFile. LoadChunkData reads
 * the chunk into a buffer, looping until it is full or the stream ends, and passes the bytes after
 * the chunk header to ExtractLabelChunkData. There a record count is followed by fixed 64-byte
 * MDFF6UserLabel records with no size field. Each record's sCode alone selects style, link mode
 * and interval length, and records with code 32 are skipped.
 */
using Ralvidor.CommonData;
using Ralvidor.CommonData.BinarySerialization;
using Ralvidor.Essentials;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace Ralvidor.Converters.MDFF
{
    class MDFFLabelsChunkOld : MDFFChunkBase
    {
        // Verified for MDF7 v.5.32
        [StructLayout(LayoutKind.Explicit, Pack = 1)]
        unsafe struct MDFF6UserLabel
        {
            /// <summary>
            /// Fields end with Param2 at offset 60, giving 64 bytes per record;
            /// ExtractLabelChunkData steps by this marshaled size.
            /// </summary>
            [FieldOffset(0)]
            public uint Offset;
            [FieldOffset(4)]
            public short sCode;
            [FieldOffset(6)]
            public hd pcName;
            [FieldOffset(46)]
            public short sChNmb;
            [FieldOffset(48)]
            public uint ColorText;
            [FieldOffset(52)]
            public uint ColorBack;
            [FieldOffset(56)]
            public uint Param1;
            [FieldOffset(60)]
            public uint Param2;

            /// <summary>
            /// Passes a pointer to the 40-byte pcName block with a length of 40 to
            /// StringOperations.DecodeString.
            /// </summary>
            public string Name { get { fixed (byte* ptr = &pcName.FixedElementField) return StringOperations.DecodeString(ptr, 40); } }

            [StructLayout(LayoutKind.Sequential, Size = 40)]
            [UnsafeValueType]
            public unsafe struct hd //[MaxUserLabelLength]; //char
            {
                public byte FixedElementField;
            }

            /// <summary>
            /// One-line record dump, printed only in MDFFFile.ConvertDebugMode.
            /// </summary>
            public override string ToString()
            {
                StringBuilder str = new StringBuilder();
                str.Append(" Name=");
                str.Append(Name);
                str.Append(" code=");
                str.Append(sCode);
                str.Append(" Offset=");
                str.Append(Offset);
                str.Append(" ch=");
                str.Append(sChNmb);
                str.Append(" CBACK=");
                str.Append(ColorBack.ToString("X8"));
                str.Append(" CTEXT=");
                str.Append(ColorText.ToString("X8"));
                str.Append(" Param1=");
                str.Append(Param1);
                str.Append(" Param2=");
                str.Append(Param2);

                return str.ToString();
            }
        }

        /// <summary>
        /// Overlays a double, a long and two uint halves on the same eight bytes.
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
        /// Drops each '%' with the character after it and turns '/' and '\' into spaces; "X%2Y"
        /// becomes "XY" and returns true, and a trailing '%' is left in place.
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

        protected int ExtractLabelChunkData(System.Collections.Generic.List<MDFFLabel> Labels, byte[] buff, int pos)
        {

            int UserLabelsCount = GetInt(buff, pos); pos += 4;

            int usersize = Marshal.SizeOf(typeof(MDFF6UserLabel));
            for (int i = 0; i < UserLabelsCount; ++i)
            {
                // A record that would run past the buffer end silently ends the loop.
                if (pos < 0 || pos > buff.Length - usersize)
                    break;
                MDFF6UserLabel micro_label = BinarySerializer.ReadStruct<MDFF6UserLabel>(buff, pos);
                if (MDFFFile.ConvertDebugMode) Console.WriteLine(micro_label.ToString());

                MDFFLabel lab = null;
                // Every code except 32 yields a label, which starts as style 0 with Select linking
                // before the code checks below adjust it.
                if (micro_label.sCode != 32) // Normal label
                {
                    lab = new MDFFLabel();
                    lab.Name = micro_label.Name;
                    lab.Offset = micro_label.Offset;

                    lab.Style = 0; lab.LinkMode = MDFFLabel.LinkModeSelect;
                    if (micro_label.sCode == 2)
                    {
                        lab.Style = 1; lab.LinkMode = MDFFLabel.LinkModeRecord;
                    }

                    // Code 8 keeps style 0 and takes its interval length from Param1.
                    if (micro_label.sCode == 8)
                    {
                        lab.Style = 0;
                        lab.Intervalled = true;
                        lab.Length = micro_label.Param1;
                    }

                    if (micro_label.sCode == 4) lab.Style = 2;
                    // Code 16 becomes style 3 with Record linking, and CommonStrings.Herz is
                    // appended to the name.
                    if (micro_label.sCode == 16)
                    {
                        lab.Style = 3; lab.LinkMode = MDFFLabel.LinkModeRecord;
                        lab.Name = micro_label.Name;
                        lab.Name += " " + CommonStrings.Herz;
                    }

                    // Sets the top byte of both colors to 0xFF whatever the file holds there.
                    lab.BackColor = micro_label.ColorBack | 0xFF000000;
                    lab.TextColor = micro_label.ColorText | 0xFF000000;
                    // Code -1 leaves channellinkUID unset; other codes take it from GetMDFXUID. A
                    // style-0 label whose UID is not 999 then switches to LinkModeAll, which
                    // covers plain labels and code-8 interval labels.
                    if (micro_label.sCode != -1) // Not comment
                    {
                        lab.channellinkUID = GetMDFXUID(micro_label.sChNmb);
                        if (lab.Style == 0 && ((int)lab.channellinkUID != 999))
                        {
                            lab.LinkMode = MDFFLabel.LinkModeAll;
                        }
                    }
                }
                // Records have no size field, so every step is the fixed struct size.
                pos += usersize;
                if (lab != null)
                    Labels.Add(lab);
            }

            return pos;
        }


        internal override bool LoadChunkData(MDFFFile file)
        {
            if (MDFFFile.ConvertDebugMode) Console.WriteLine("Loading Labels chunk data...");
            // Creates the list only if missing, so labels already on the file are kept and new
            // ones are appended.
            if (file.Labels == null)
            {
                file.Labels = new System.Collections.Generic.List<MDFFLabel>();
            }

            int hs = Marshal.SizeOf(typeof(MDFFFile.MDFF_FileChunkHeader));

            byte[] buff = new byte[this.Size];
            this.stream.Position = this.Position;
            int read = 0;
            // Stream.Read may return fewer bytes than asked, so reading repeats until the buffer
            // is full or Read returns 0.
            while (read < buff.Length)
            {
                int n = this.stream.Read(buff, read, buff.Length - read);
                if (n <= 0) break;
                read += n;
            }
            if (read < buff.Length) Array.Resize(ref buff, read);
            // A buffer too short for the header and the record count yields no labels but still
            // reports success.
            if (buff.Length < hs + 4) return true;

            // The record count follows the chunk header directly; this layout has no description
            // length.
            int pos = hs; // Chunk header

            pos = ExtractLabelChunkData(file.Labels, buff, pos);
            if (MDFFFile.ConvertDebugMode) Console.WriteLine("Loading Labels chunk data... complete");
            return true;
        }
    }
}
