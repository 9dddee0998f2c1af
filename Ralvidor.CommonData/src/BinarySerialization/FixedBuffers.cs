/*
 * Reads and writes text in fixed-size fields through raw pointers, where the given length is taken
 * as the field's size. EDF and REC fields are ASCII padded with spaces: reads stop at a zero byte
 * and trim spaces, and writes fill the field with spaces before copying printable characters. The
 * numeric readers parse that trimmed text with the invariant culture. C strings are
 * zero-terminated: writes zero the field and leave room for the terminator, and reads decode up to
 * the first zero byte with the given encoding, or Encoding.Default when there is none.
 */
using System;
using System.Globalization;
using System.Text;

namespace Ralvidor.CommonData.BinarySerialization
{
    /// <summary>
    /// Text fields of fixed-size buffers: EDF/REC fields (ASCII, padded with spaces) and C strings
    /// (zero-terminated).
    /// </summary>
    public static unsafe class FixedBuffers
    {
        public static string ReadEDFString(byte* buffer, int length)
        {
            StringBuilder result = new StringBuilder(length);
            // Each byte becomes the char of the same code, with no decoding.
            for (int i = 0; i < length && buffer[i] != 0; i++)
                result.Append((char)buffer[i]);
            // Only trailing padding is removed, so leading spaces stay.
            return result.ToString().TrimEnd(' ');
        }

        public static string ReadRECString(byte* buffer, int length)
        {
            // REC fields are trimmed at both ends.
            return ReadEDFString(buffer, length).Trim();
        }

        public static void WriteEDFString(byte* buffer, string value, int length)
        {
            // Space-filling first keeps padding after a shorter value, and a null value leaves an
            // all-space field.
            NullifyEDFRange(buffer, length);
            if (value == null)
                return;
            for (int i = 0; i < length && i < value.Length; i++)
                buffer[i] = value[i] < 32 || value[i] > 126 ? (byte)'?' : (byte)value[i];
        }

        /// <summary>Fills the field with spaces, the empty value of an EDF field.</summary>
        public static void NullifyEDFRange(byte* buffer, int length)
        {
            for (int i = 0; i < length; i++)
                buffer[i] = (byte)' ';
        }

        public static bool ReadEDFInt(byte* buffer, out int value, int length)
        {
            // A blank or non-numeric field returns false, with value set to 0 by TryParse.
            return int.TryParse(ReadEDFString(buffer, length).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        }

        public static bool ReadEDFInt(byte* buffer, out int value, EDFStringFormat format = EDFStringFormat.Length_4)
        {
            return ReadEDFInt(buffer, out value, (int)format);
        }

        public static bool ReadEDFloat(byte* buffer, ref float value, EDFStringFormat format)
        {
            return ReadEDFloat(buffer, ref value, (int)format);
        }

        public static bool ReadEDFloat(byte* buffer, ref float value, int length)
        {
            float result;
            // On failure the ref value keeps its old contents. Without AllowThousands, "1.5"
            // parses and "1,5" fails.
            if (!float.TryParse(ReadEDFString(buffer, length).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out result))
                return false;
            value = result;
            return true;
        }

        /// <summary>Writes a zero-terminated string of at most length - 1 bytes; the rest of the field is zeroed.</summary>
        public static void WriteCPPString(byte* buffer, string value, int length, Encoding encoding = null)
        {
            for (int i = 0; i < length; i++)
                buffer[i] = 0;
            if (string.IsNullOrEmpty(value) || length <= 0)
                return;
            byte[] bytes = (encoding ?? Encoding.Default).GetBytes(value);
            // At most length - 1 bytes are copied, so the last byte stays zero. For example, 10
            // encoded bytes into length 8 keep 7 bytes plus the terminator.
            int count = Math.Min(bytes.Length, length - 1);
            for (int i = 0; i < count; i++)
                buffer[i] = bytes[i];
        }

        /// <summary>Fills length bytes with value.</summary>
        public static void WriteCPPChar(byte* buffer, int value, int length)
        {
            // Only the low byte of value is stored.
            for (int i = 0; i < length; i++)
                buffer[i] = (byte)value;
        }

        public static string ReadCPPString(byte* buffer, Encoding encoding)
        {
            int length = 0;
            // The length is the count of bytes before the first zero byte.
            while (buffer[length] != 0)
                length++;
            return ReadCPPString(buffer, 0, length, encoding);
        }

        /// <summary>Decodes the bytes from Start up to (not including) Stop.</summary>
        public static string ReadCPPString(byte* buffer, int Start, int Stop, Encoding encoding)
        {
            // An empty or reversed range gives "".
            if (Stop <= Start)
                return "";
            byte[] bytes = new byte[Stop - Start];
            for (int i = Start; i < Stop; i++)
                bytes[i - Start] = buffer[i];
            return (encoding ?? Encoding.Default).GetString(bytes);
        }
    }
}
