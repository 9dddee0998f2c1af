/*
 * Reads an 80-bit extended real: eight bytes of mantissa with an explicit integer bit, then 15
 * exponent bits and the sign.
 */
using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Converts the 10-byte extended real (x87 80-bit, little-endian) of old files to a double.
    /// </summary>
    public static class ExtendedFloatConverter
    {
        public static unsafe double Convert(byte* data)
        {
            ulong mantissa = 0;
            // Byte 7 ends up highest, so the bytes are read little-endian.
            for (int i = 7; i >= 0; i--)
                mantissa = (mantissa << 8) | data[i];
            int exponent = ((data[9] & 0x7F) << 8) | data[8];
            bool negative = (data[9] & 0x80) != 0;
            if (exponent == 0 && mantissa == 0)
                return negative ? -0.0 : 0.0;
            if (exponent == 0x7FFF)
                return (mantissa << 1) == 0 ? (negative ? double.NegativeInfinity : double.PositiveInfinity) : double.NaN;
            // Both the bias 16383 and 63 for the integer bit are taken away: exponent 16383 with
            // mantissa 2^63 gives 1.0.
            double value = mantissa * Math.Pow(2, exponent - 16383 - 63);
            return negative ? -value : value;
        }
    }
}
