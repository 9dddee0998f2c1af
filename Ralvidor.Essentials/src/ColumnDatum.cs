using System;

using System.Runtime.InteropServices;

namespace Ralvidor.Essentials
{
	/// <summary>Способ представления в виде разных типов</summary>
	[StructLayout(LayoutKind.Explicit, Pack = 1)]
	public struct UnionArray
	{
		/// <summary>Long</summary>
		[FieldOffset(0)]
		public long[] data_long;
		/// <summary>Integer</summary>
		[FieldOffset(0)]
		public int[] data_int;
		/// <summary>Short</summary>
		[FieldOffset(0)]
		public short[] data_short;
		/// <summary>Float</summary>
		[FieldOffset(0)]
		public float[] data_float;
		/// <summary>Byte</summary>
		[FieldOffset(0)]
		public byte[] data_byte;

		/// <summary>Установка длины массива байтов</summary>
		public void SetLength(int ByteLength)
		{
			// All array fields overlap, so this allocates a byte array and the other fields see
			// the same reference; Length through them still reads the byte count.
			bool ReCreateArray = true;
			if (data_byte != null)
				if (data_byte.Length == ByteLength)
					ReCreateArray = false;
			// The existing array is kept only when its byte length already matches; otherwise
			// content is lost.
			if (ReCreateArray)
				data_byte = new byte[ByteLength];
		}
	}

	/// <summary>Способ представления в виде разных типов</summary>
	[StructLayout(LayoutKind.Explicit, Pack = 1)]
	public struct FilterCheckCode
	{
		/// <summary>uint</summary>
		[FieldOffset(0)]
		public uint value;

		/// <summary>Байт 0</summary>
		[FieldOffset(0)]
		public byte byte0;
		/// <summary>Байт 1</summary>
		[FieldOffset(1)]
		public byte byte1;
		/// <summary>Байт 2</summary>
		[FieldOffset(2)]
		public byte byte2;
		/// <summary>Байт 3</summary>
		[FieldOffset(3)]
		public byte byte3;

		/// <summary>Контрольный код (сумма кодов байтов 'byte0'-'byte3')</summary>
		public byte Code { get { return (byte)(byte0 + byte1 + byte2 + byte3); } }

		/// <summary>Конструктор</summary>
		public FilterCheckCode(uint value)
		{
			// All fields must be assigned in a struct constructor; value is written last so it
			// overwrites the zeroed bytes.
			byte0 = 0;
			byte1 = 0;
			byte2 = 0;
			byte3 = 0;
			// Byte order of byte0..byte3 follows the machine's endianness.
			this.value = value;
		}
	}
}
