/*
 * Holds a 512-byte recording header in a fixed buffer and reads and writes its fields at fixed
 * offsets. Each accessor pins the buffer with fixed. It goes through GetUInt/SetUInt for
 * little-endian 32-bit numbers or GetString/SetString for fixed-width text, so a property changes
 * only its own bytes. UpdateSignature writes the four signature bytes at the start, and
 * IsSignature checks a byte array against them. GetContents copies the whole buffer out.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// Standard header of a Smart recording: signature "SMRT", flags (offset 4), file time (6), header time (10), then the examination and patient texts.
    /// Numbers are little-endian; texts are code page 1251, zero-padded.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public unsafe struct SmartFileHeader
    {
        /// <summary>
        /// The fields end at 482, where ExamDescription's 128 bytes from 354 stop, so no accessor
        /// here touches bytes 482 to 511.
        /// </summary>
        public const int Size = 512;

        /// <summary>Four bytes at the start of the file.</summary>
        static readonly byte[] Signature = Encoding.ASCII.GetBytes("SMRT");

        public fixed byte Contents[Size];

        /// <summary>
        /// The signature fills the first Length bytes.
        /// </summary>
        public static bool IsSignature(byte[] contents, int Length)
        {
            // Length must be exactly four, the signature length. A longer Length returns false
            // even when the first four bytes match.
            return Length == Signature.Length && SignatureAt(contents, 0);
        }

        public byte[] GetContents()
        {
            byte[] ret = new byte[Size];
            // A fixed buffer can only be read through a pinned pointer. The loop fills a new array
            // that the caller owns.
            fixed (byte* p = Contents) for (int i = 0; i < Size; i++) ret[i] = p[i];
            return ret;
        }

        /// <summary>SmartHeaderFlags, 2 bytes at offset 4.</summary>
        public void SetFlag(SmartHeaderFlags flag, bool State)
        {
            fixed (byte* p = Contents)
            {
                // The flags word is little-endian, low byte at 4 and high at 5. For example, flag
                // 0x0100 lives in bit 0 of byte 5.
                ushort flags = (ushort)(p[4] | p[5] << 8);
                // Clearing ANDs with the complement, so the other flags keep their values. Setting
                // a flag that is already set changes nothing.
                if (State) flags |= (ushort)flag; else flags &= (ushort)~flag;
                p[4] = (byte)flags;
                p[5] = (byte)(flags >> 8);
            }
        }

        public bool GetFlag(SmartHeaderFlags flag)
        {
            fixed (byte* p = Contents) return (((ushort)(p[4] | p[5] << 8)) & (ushort)flag) != 0;
        }

        /// <summary>
        /// This is the raw 32-bit value with no conversion, unlike HeaderDateTime, which goes
        /// through SmartEEGFile's converters.
        /// </summary>
        public uint FileDateTime
        {
            get { return GetUInt(6); }
            set { SetUInt(6, value); }
        }

        public DateTime HeaderDateTime
        {
            get { return SmartEEGFile.FileDateTimeToDateTime(GetUInt(10)); }
            set { SetUInt(10, SmartEEGFile.DateTimeToFileDateTime(value)); }
        }

        public string ExaminationGUIDStr
        {
            get { return GetString(14, 40); }
            set { SetString(14, 40, value); }
        }

        public string Name
        {
            get { return GetString(54, 64); }
            set { SetString(54, 64, value); }
        }

        /// <summary>Year (2 bytes), month and day; a zero year reads as DateTime.MinValue.</summary>
        public DateTime Born
        {
            get
            {
                uint v = GetUInt(118);
                if ((v & 0xFFFF) == 0) return DateTime.MinValue;
                // The year is in bits 0-15, the month in 16-23 and the day in 24-31. For example,
                // 15 March 1990 is 1990 | 3<<16 | 15<<24. A nonzero year with a month or day out
                // of range makes the DateTime constructor throw.
                return new DateTime((int)(v & 0xFFFF), (int)((v >> 16) & 0xFF), (int)(v >> 24));
            }
            // MinValue is stored as 0, so it comes back as MinValue through the getter's zero-year
            // check.
            set { SetUInt(118, value == DateTime.MinValue ? 0u : (uint)(value.Year | value.Month << 16 | value.Day << 24)); }
        }

        public string Gender
        {
            get { return GetString(122, 8); }
            set { SetString(122, 8, value); }
        }

        public string Address
        {
            get { return GetString(130, 128); }
            set { SetString(130, 128, value); }
        }

        public string Passport
        {
            get { return GetString(258, 32); }
            set { SetString(258, 32, value); }
        }

        public string Diagnosis
        {
            get { return GetString(290, 64); }
            set { SetString(290, 64, value); }
        }

        public string ExamDescription
        {
            get { return GetString(354, 128); }
            set { SetString(354, 128, value); }
        }

        uint GetUInt(int Offset)
        {
            // Assembles bytes Offset to Offset+3 with the lowest byte first.
            fixed (byte* p = Contents) return (uint)(p[Offset] | p[Offset + 1] << 8 | p[Offset + 2] << 16 | p[Offset + 3] << 24);
        }

        void SetUInt(int Offset, uint Value)
        {
            fixed (byte* p = Contents) for (int i = 0; i < 4; i++) p[Offset + i] = (byte)(Value >> (8 * i));
        }

        string GetString(int Offset, int Length)
        {
            fixed (byte* p = Contents) return StringOperations.DecodeString(p + Offset, Length);
        }

        void SetString(int Offset, int Length, string Value)
        {
            // The text is encoded with code page 1251 into the Length bytes at Offset by
            // StringOperations.EncodeString.
            fixed (byte* p = Contents) StringOperations.EncodeString(p + Offset, Value, Length, Encoding.GetEncoding(1251));
        }

        static bool SignatureAt(byte[] contents, int Start)
        {
            // A null array, a negative start or too few bytes returns false instead of throwing.
            if (contents == null || Start < 0 || contents.Length < Start + Signature.Length) return false;
            for (int i = 0; i < Signature.Length; i++) if (contents[Start + i] != Signature[i]) return false;
            return true;
        }

        public void UpdateSignature()
        {
            // Only the four signature bytes are written, and every other field keeps its value.
            fixed (byte* p = Contents) for (int i = 0; i < Signature.Length; i++) p[i] = Signature[i];
        }
    }
}
