/*
 * Assembles a 16-bit value from a high byte followed by a low byte. Value changes only when the
 * low byte arrives, so SetHigh must come before SetLow.
 */
using System;

namespace Ralvidor.Essentials
{
	public struct HalfSplitValue
	{
		private UInt16 TempValue;

		public UInt16 Value;

		public void SetHigh(byte b)
		{
			TempValue = (UInt16)((UInt16)b << 8);
		}

		public void SetLow(byte b)
		{
			// SetHigh(0x12) followed by SetLow(0x34) publishes 0x1234.
			TempValue = (UInt16)((UInt16)(TempValue & 0xFF00) | b);
			Value = TempValue;
		}

		public void Reset()
		{
			TempValue = 0;
			Value = 0;
		}
	}
}
