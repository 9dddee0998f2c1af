/*
 * Holds the 1024-byte base of an extended recording header in a fixed buffer. Each field sits at a
 * fixed offset and is read and written through little-endian and code-page-1251 helpers like
 * SmartFileHeader's. HeaderLength counts the whole header, including the blocks after the base.
 * IsSignature checks a file's opening bytes and reports the header size. UpdateSignature stamps
 * the signature and raises HeaderLength to at least 1024, and GetBaseContents copies only the
 * base.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// Extended header of a Smart recording: signature "SMARTHDR", the header length (offset 8), file time (12), header time (16), the examination and patient texts, height, weight and firmware version; header blocks follow it.
    /// Numbers are little-endian; texts are code page 1251, zero-padded.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public unsafe struct SmartFileHeaderEx
    {
        /// <summary>
        /// The fields end at 984, where FirmwareMinor's word at 980 stops, so no accessor here
        /// touches bytes 984 to 1023.
        /// </summary>
        public const int Size = 1024;

        /// <summary>Eight bytes at the start of the file.</summary>
        static readonly byte[] Signature = Encoding.ASCII.GetBytes("SMARTHDR");

        public fixed byte Contents[Size];

        /// <summary>
        /// The whole header length, base structure and blocks, 4 bytes after the signature.
        /// </summary>
        public uint HeaderLength
        {
            get { return GetUInt(8); }
            set { SetUInt(8, value); }
        }

        /// <summary>
        /// The signature starts the file and is followed by the header length, which must hold at
        /// least the base structure.
        /// </summary>
        public static bool IsSignature(byte[] contents, ref int Start, ref int HeaderSize)
        {
            // SignatureAt runs first and already rejects null or fewer than 8 bytes. The length
            // test makes sure the size at 8-11 is present.
            if (!SignatureAt(contents, 0) || contents.Length < 12) return false;
            // This is a little-endian read into an int, so a top byte of 0x80 or more gives a
            // negative size and fails the next check. For example, bytes 00 04 00 00 give 1024 and
            // pass.
            int size = contents[8] | contents[9] << 8 | contents[10] << 16 | contents[11] << 24;
            // A size below 1024 could not hold the base structure, so the bytes are not taken as
            // this header.
            if (size < Size) return false;
            // Start and HeaderSize change only on success, and on false the caller's values are
            // left as they were.
            Start = 0;
            HeaderSize = size;
            return true;
        }

        public byte[] GetBaseContents()
        {
            byte[] ret = new byte[Size];
            // Blocks counted in HeaderLength beyond the first 1024 bytes are not part of this
            // struct and are not copied.
            fixed (byte* p = Contents) for (int i = 0; i < Size; i++) ret[i] = p[i];
            return ret;
        }

        public uint FileDateTime
        {
            // This is the raw 32-bit value, while HeaderDateTime converts through SmartEEGFile.
            get { return GetUInt(12); }
            set { SetUInt(12, value); }
        }

        public DateTime HeaderDateTime
        {
            get { return SmartEEGFile.FileDateTimeToDateTime(GetUInt(16)); }
            set { SetUInt(16, SmartEEGFile.DateTimeToFileDateTime(value)); }
        }

        public string ExaminationGUIDStr
        {
            get { return GetString(20, 40); }
            set { SetString(20, 40, value); }
        }

        public string Name
        {
            get { return GetString(60, 64); }
            set { SetString(60, 64, value); }
        }

        /// <summary>Year (2 bytes), month and day; a zero year reads as DateTime.MinValue.</summary>
        public DateTime Born
        {
            get
            {
                uint v = GetUInt(124);
                if ((v & 0xFFFF) == 0) return DateTime.MinValue;
                return new DateTime((int)(v & 0xFFFF), (int)((v >> 16) & 0xFF), (int)(v >> 24));
            }
            set { SetUInt(124, value == DateTime.MinValue ? 0u : (uint)(value.Year | value.Month << 16 | value.Day << 24)); }
        }

        public string Gender
        {
            get { return GetString(128, 8); }
            set { SetString(128, 8, value); }
        }

        public string Address
        {
            get { return GetString(136, 128); }
            set { SetString(136, 128, value); }
        }

        public string Phone
        {
            get { return GetString(264, 32); }
            set { SetString(264, 32, value); }
        }

        public string Passport
        {
            get { return GetString(296, 32); }
            set { SetString(296, 32, value); }
        }

        public string Diagnosis
        {
            get { return GetString(328, 64); }
            set { SetString(328, 64, value); }
        }

        public string Job
        {
            get { return GetString(392, 64); }
            set { SetString(392, 64, value); }
        }

        public string Direction
        {
            get { return GetString(456, 64); }
            set { SetString(456, 64, value); }
        }

        public string Comment
        {
            get { return GetString(520, 128); }
            set { SetString(520, 128, value); }
        }

        public string Doctor
        {
            get { return GetString(648, 64); }
            set { SetString(648, 64, value); }
        }

        public string History
        {
            get { return GetString(712, 128); }
            set { SetString(712, 128, value); }
        }

        public string ExamDescription
        {
            get { return GetString(840, 128); }
            set { SetString(840, 128, value); }
        }

        public float Height
        {
            // The float's bit pattern is kept as a little-endian uint. For example, 1.75f
            // (0x3FE00000) is stored as bytes 00 00 E0 3F, and BitConverter turns it back.
            get { return BitConverter.ToSingle(BitConverter.GetBytes(GetUInt(968)), 0); }
            set { SetUInt(968, BitConverter.ToUInt32(BitConverter.GetBytes(value), 0)); }
        }

        public float Weight
        {
            get { return BitConverter.ToSingle(BitConverter.GetBytes(GetUInt(972)), 0); }
            set { SetUInt(972, BitConverter.ToUInt32(BitConverter.GetBytes(value), 0)); }
        }

        public int FirmwareMajor
        {
            get { return (int)(GetUInt(976) & 0xFFFF); }
            // Only the low 16 bits hold the version. The setter keeps the high 16 bits and
            // truncates value to ushort, so 70000 is stored as 4464.
            set { SetUInt(976, (GetUInt(976) & 0xFFFF0000) | (ushort)value); }
        }

        public int FirmwareMinor
        {
            get { return (int)(GetUInt(980) & 0xFFFF); }
            set { SetUInt(980, (GetUInt(980) & 0xFFFF0000) | (ushort)value); }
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
            fixed (byte* p = Contents) for (int i = 0; i < Signature.Length; i++) p[i] = Signature[i];
            // A length that is already larger, which counts the blocks, is kept. A smaller one is
            // raised to 1024 so the header passes IsSignature's size check.
            if (HeaderLength < Size) HeaderLength = Size;
        }
    }
}
