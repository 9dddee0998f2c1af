/*
 * Decodes an info record whose first byte packs status bits and whose following bytes hold three
 * 8-byte arrays. Info64 overlays these fields on a raw byte buffer that its constructor fills from
 * the payload. InfoBoxInfo64 wraps the struct and answers the SD-state, battery and referent
 * queries by reading back through the overlapping fields.
 */
namespace Ralvidor.Essentials.Smart
{
	using System;
	using System.Linq;
	using System.Text;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Explicit offsets with Pack = 1 make contents alias every other field, so bytes copied into
	/// contents become the named fields without any parsing.
	/// </summary>
	[StructLayout (LayoutKind.Explicit, Pack = 1)]
	internal
		unsafe struct Info64
	{
		[FieldOffset (0)]
		internal fixed byte contents [SmartConst.DwordSize * 6 + 1];

		[FieldOffset (0)]
		internal byte _Info;

		public const int SubDataLenth = 8;

		[FieldOffset (1)]
		internal fixed byte referents [SubDataLenth];

		[FieldOffset (SubDataLenth + 1)]
		internal fixed byte shorts [SubDataLenth];
	
	
		[FieldOffset (2 * SubDataLenth + 1)]
		internal fixed byte reserved [SubDataLenth];

		/// <summary>
		/// In the status byte, bits 0–2 give battery health (0–7), bits 3–5 the SD state, bit 6 the
		/// accelerometer and bit 7 impedance. For example, 0b10101011 yields health 3, SD state 5,
		/// accelerometer false and impedance true.
		/// </summary>
		public Byte BatteryHealth { get { return (Byte)(_Info & 0b00000111); } }

		public SDCardState SDState { get { return (SDCardState)(Byte)((_Info & 0b00111000) >> 3); } }

		public bool AccellerometerActive { get { return (_Info & 0b01000000) > 0; } }

		public bool ImpedanceActive { get { return (_Info & 0b10000000) > 0; } }


		internal Info64 (Byte[] contents_, long DataLength)
		{
			int test = Marshal.SizeOf (typeof (Info64));

			// The named fields are zeroed first, so when DataLength is shorter than the buffer the
			// uncopied fields read as zero.
			_Info = 0;
			fixed (byte* p = referents) { for (int i = 0; i < SubDataLenth; i++) p[i] = 0; }
			fixed (byte* p = shorts) { for (int i = 0; i < SubDataLenth; i++) p[i] = 0; }
			fixed (byte* p = reserved) { for (int i = 0; i < SubDataLenth; i++) p[i] = 0; }

			if (contents_ != null)
			{
				fixed (byte* ptr = contents)
					for (int i = 0; i < DataLength && i < SmartConst.DwordSize * 6 + 1; i++)
						ptr [i] = contents_ [i];
			}
		}

		public override string ToString ()
		{
			StringBuilder sb = new StringBuilder ();

			sb.Append ("\nBAT: ");
			sb.Append (BatteryHealth);
			sb.Append ("\nSD: ");
			sb.Append (SDState);
			sb.Append ("\nACC: ");
			sb.Append (AccellerometerActive);
			sb.Append ("\nIMP: ");
			sb.Append (ImpedanceActive);

			return sb.ToString ();
		}
	}

	public class InfoBoxInfo64 : InfoBox, IInfoBoxSDState, IInfoBoxBatteryState, IInfoBoxReferents
	{
		Info64 info64__;
		
		public InfoBoxInfo64 (Byte[] contents_, long DataLength)
		{
			info64__ = new Info64 (contents_, DataLength);
		}

		public
			SDCardState
			GetSDState ()
		{
			return info64__.SDState;
		}

		public
			int
			GetBatteryPercent ()
		{
			return InfoBox.HealthToPercent (info64__.BatteryHealth);
		}

		public
			unsafe byte[]
			GetReferentBytes ()
		{
			// Returns a fresh copy of the eight referent bytes on each call, so callers cannot
			// write into the struct.
			byte[] ret = new byte [8];

			fixed (byte* ptr = info64__.referents)
				for (int i = 0; i < Info64.SubDataLenth; i++)
					ret [i] = ptr [i];

			return ret;
		}

		public override string ToString ()
		{
			return info64__.ToString ();
		}
	}
}
