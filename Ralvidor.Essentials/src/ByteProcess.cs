/*
 * Static helpers that read and write 16- and 32-bit integers in byte arrays at a given index. The
 * plain Get methods read big-endian, with the first byte most significant, and the Backward ones
 * read little-endian. SetUshort writes big-endian, while SetInt4 and SetUInt4 write little-endian,
 * so SetUInt4 pairs with GetUInt4Backward and not with GetUInt4. Only the array's own bounds are
 * checked, so Index must leave room for 2, 3 or 4 bytes.
 */
using System;

namespace Ralvidor.Essentials
{
	public class ByteProcess
	{
		#region From Byte

		public static UInt16 GetUshort(byte[] b, int Index)
		{
			// First byte is the high byte: {0x12, 0x34} gives 0x1234.
			return (UInt16)(b[Index] << 8 | b[Index + 1]);
		}

		public static Int16 GetShort(byte[] b, int Index)
		{
			// The cast to Int16 keeps the sign bit, so {0xFF, 0xFE} gives -2.
			return (Int16)(b[Index] << 8 | b[Index + 1]);
		}

		public static UInt16 GetUshortBackward(byte[] b, int Index)
		{
			return (UInt16)(b[Index + 1] << 8 | b[Index]);
		}

		public static Int16 GetShortBackward(byte[] b, int Index)
		{
			return (Int16)(b[Index + 1] << 8 | b[Index]);
		}

		public static void SetUshort(byte[] b, int Index, UInt16 value)
		{
			b[Index + 1] = (byte)(value & 0x00FF);
			b[Index] = (byte)((value & 0xFF00) >> 8);
		}

		public static int GetInt3(byte[] b, int Index)
		{
			return GetInt3(b[Index], b[Index + 1], b[Index + 2]);
		}

		private static int GetInt3(byte b1, byte b2, byte b3)
		{
			// The three bytes fill the top 24 bits and the low byte stays zero, so the result is
			// the 24-bit value times 256: {0x01, 0x02, 0x03} gives 0x01020300.
			return b1 << 24 | b2 << 16 | b3 << 8;
		}

		public static UInt32 GetUInt4Backward(byte[] b, int Index)
		{
			return (UInt32)(GetUInt4(b[Index + 3], b[Index + 2], b[Index + 1], b[Index]));
		}

		public static UInt32 GetUInt4(byte[] b, int Index)
		{
			return GetUInt4(b[Index], b[Index + 1], b[Index + 2], b[Index + 3]);
		}

		private static UInt32 GetUInt4(byte b1, byte b2, byte b3, byte b4)
		{
			// Each byte is widened to UInt32 before shifting, so a b1 of 0x80 or more shifts into
			// bit 31 without going through a signed int.
			return (UInt32)((UInt32)b1 << 24 | (UInt32)b2 << 16 | (UInt32)b3 << 8 | (UInt32)b4);
		}

		public static void SetInt4(byte[] b, int Index, Int32 value)
		{
			b[Index] = (byte)(value & 0x000000FF);
			b[Index + 1] = (byte)((value & 0x0000FF00) >> 8);
			b[Index + 2] = (byte)((value & 0x00FF0000) >> 16);
			b[Index + 3] = (byte)((value & 0xFF000000) >> 24);
		}

		public static void SetUInt4(byte[] b, int Index, UInt32 value)
		{
			b[Index] = (byte)(value & 0x000000FF);
			b[Index + 1] = (byte)((value & 0x0000FF00) >> 8);
			b[Index + 2] = (byte)((value & 0x00FF0000) >> 16);
			b[Index + 3] = (byte)((value & 0xFF000000) >> 24);
		}
		#endregion
	}
}
