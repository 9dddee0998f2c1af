/*
 * Decodes an 8-byte extended info record made of the status byte, three referent bytes, three
 * short bytes and an electrode-mode byte. InfoExt overlays these fields on a buffer that its
 * constructor fills from the payload. InfoBoxInfoExt reads them to report SD state, battery
 * percentage, electrode flags and referents.
 */
namespace Ralvidor.Essentials.Smart
{
	using System;
	using System.Linq;
	using System.Text;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Pack = 1 with explicit offsets puts each field on its own byte, 0 through 7, and contents
	/// aliases all of them.
	/// </summary>
	[StructLayout (LayoutKind.Explicit, Pack = 1)]
	internal
		unsafe struct InfoExt
	{
		[FieldOffset (0)]
		internal fixed byte contents [8];

		[FieldOffset (0)]
		internal Byte _Info;

		[FieldOffset (1)]
		internal Byte referents1;
	
		[FieldOffset (2)]
		internal Byte referents2;

		[FieldOffset (3)]
		internal Byte referents3;


		[FieldOffset (4)]
		internal Byte shorts1;

		[FieldOffset (5)]
		internal Byte shorts2;

		[FieldOffset (6)]
		internal Byte shorts3;
		
		[FieldOffset (7)]
		internal Byte DryMode;
		
		/// <summary>
		/// Battery health is the low three bits of the status byte, so it ranges 0–7; the box
		/// converts it to a percentage.
		/// </summary>
		public Byte BatteryHealth { get { return (Byte)(_Info & 0b00000111); } }

		public SDCardState SDState { get { return (SDCardState)(Byte)((_Info & 0b00111000) >> 3); } }

		public bool AccellerometerActive { get { return (_Info & 0b01000000) > 0; } }

		public bool ImpedanceActive { get { return (_Info & 0b10000000) > 0; } }

		internal InfoExt (Byte[] contents_, long DataLength)
		{
			int test = Marshal.SizeOf (typeof (InfoExt));

			// Zeroing first leaves any field beyond DataLength at zero, and at most 8 bytes are
			// copied.
			_Info = 0;
			referents1 = 0;
			referents2 = 0;
			referents3 = 0;
			shorts1 = 0;
			shorts2 = 0;
			shorts3 = 0;
			DryMode = 0;

			if (contents_ != null)
			{
				fixed (byte* ptr = contents)
					for (int i = 0; i < DataLength && i < 8; i++)
						ptr [i] = contents_ [i];
			}
		}

		public override string ToString ()
		{
			StringBuilder sb = new StringBuilder ();

			sb.Append ("BAT: ");
			sb.Append (BatteryHealth);
			sb.Append (" SD: ");
			sb.Append (SDState);
			sb.Append (" ACC: ");
			sb.Append (AccellerometerActive);
			sb.Append (" IMP: ");
			sb.Append (ImpedanceActive);

			return sb.ToString ();
		}
	}

	public class InfoBoxInfoExt : InfoBox, IInfoBoxSDState, IInfoBoxBatteryState, IInfoBoxElectrodeFlags, IInfoBoxReferents
	{
		InfoExt infoext__;

		public InfoBoxInfoExt (Byte[] contents_, long DataLength)
		{
			infoext__ = new InfoExt (contents_, DataLength);
		}

		public
			SDCardState
			GetSDState ()
		{
			return infoext__.SDState;
		}

		public
			int
			GetBatteryPercent ()
		{
			return InfoBox.HealthToPercent (infoext__.BatteryHealth);
		}

		public
			ElectrodeHardwareFlags
			GetElectrodeFlags ()
		{
			return (ElectrodeHardwareFlags)infoext__.DryMode;
		}

		public
			byte[]
			GetReferentBytes ()
		{
			// Returns three bytes in record order, referents1 first, as a new array on each call.
			byte[] ret = new byte[3];

			ret [0] = infoext__.referents1;
			ret [1] = infoext__.referents2;
			ret [2] = infoext__.referents3;

			return ret;
		}

		public override string ToString ()
		{
			return infoext__.ToString ();
		}
	}
}
