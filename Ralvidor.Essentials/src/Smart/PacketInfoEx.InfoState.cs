/*
 * Decodes two state records. InfoState packs the status byte, record size and limit, a battery
 * percentage, free clusters and a standby timeout. InfoBoxInfoState exposes these through the
 * recording, SD-state and battery interfaces. InfoStateLight packs the status byte and three
 * percentage bytes into four bytes.
 */
namespace Ralvidor.Essentials.Smart
{
	using System;
	using System.Linq;
	using System.Text;
	using System.Runtime.InteropServices;

	/// <summary>
	/// With Pack = 1 the fields follow each other with no padding, so the 32-bit values start at
	/// unaligned offsets such as 1 and are read in host byte order.
	/// </summary>
	[StructLayout (LayoutKind.Explicit, Pack = 1)]
	internal
		unsafe struct InfoState
	{
		[FieldOffset (0)]
		internal fixed byte contents [SmartConst.WordSize + SmartConst.DwordSize * 3 + 1];

		[FieldOffset (0)]
		internal byte _Info;
	
	
		[FieldOffset (1)]
		internal int RecordSize;
	
		[FieldOffset (1 + SmartConst.DwordSize)]
		internal int RecordLimit;
	
		[FieldOffset (1 + SmartConst.DwordSize * 2)]
		internal byte BatteryPercent;
	
		[FieldOffset (1 + SmartConst.DwordSize * 2 + 1)]
		internal int FreeClusters;
	
		[FieldOffset (1 + SmartConst.DwordSize * 3 + 1)]
		internal byte StandByTimeOut;

	
		/// <summary>
		/// BatteryHealth is the 3-bit code from the status byte and is separate from the
		/// BatteryPercent byte at its own offset.
		/// </summary>
		public Byte BatteryHealth { get { return (Byte)(_Info & 0b00000111); } }

		public SDCardState SDState { get { return (SDCardState)(Byte)((_Info & 0b00111000) >> 3); } }

		public bool AccellerometerActive { get { return (_Info & 0b01000000) > 0; } }

		public bool ImpedanceActive { get { return (_Info & 0b10000000) > 0; } }

		internal InfoState (Byte[] contents_, long DataLength)
		{
			int test = Marshal.SizeOf (typeof (InfoState));

			// Fields are zeroed before the copy, so a short payload leaves trailing values such as
			// StandByTimeOut at zero.
			_Info = 0;
			RecordSize = 0;
			RecordLimit = 0;
			BatteryPercent = 0;
			FreeClusters = 0;
			StandByTimeOut = 0;

			if (contents_ != null)
			{
				fixed (byte* ptr = contents)
					for (int i = 0; i < DataLength && i < SmartConst.WordSize + SmartConst.DwordSize * 3 + 1; i++)
						ptr [i] = contents_ [i];
			}
		}

		public override string ToString ()
		{
			StringBuilder sb = new StringBuilder ();

			sb.Append ("\nSD: ");
			sb.Append (SDState);
			sb.Append ("\nACC: ");
			sb.Append (AccellerometerActive);
			sb.Append ("\nIMP: ");
			sb.Append (ImpedanceActive);
			sb.Append ("\nRecSize: ");
			sb.Append (RecordSize);
			sb.Append ("\nRecLimit: ");
			sb.Append (RecordLimit);
			sb.Append ("\nFree: ");
			sb.Append (FreeClusters);
			sb.Append ("\nBAT_P: ");
			sb.Append (BatteryPercent);
			sb.Append ("\nBAT_H: ");
			sb.Append (BatteryHealth);
			sb.Append ("\nTIMEOUT: ");
			sb.Append (StandByTimeOut);

			return sb.ToString ();
		}
	}

	/// <summary>
	/// Holds four single bytes at offsets 0–3: the status byte, BatteryPercent, StimBatteryPercent
	/// and LoadPercent, all aliased by contents.
	/// </summary>
	[StructLayout (LayoutKind.Explicit, Pack = 1)]
	internal
		unsafe struct InfoStateLight
	{
		[FieldOffset (0)]
		internal fixed byte contents [4];

		[FieldOffset (0)]
		internal byte _Info;
	
		[FieldOffset (1)]
		internal byte BatteryPercent;
	
		[FieldOffset (2)]
		internal byte StimBatteryPercent;
	
		[FieldOffset (3)]
		internal byte LoadPercent;

		public Byte BatteryHealth { get { return (Byte)(_Info & 0b00000111); } }

		public SDCardState SDState { get { return (SDCardState)(Byte)((_Info & 0b00111000) >> 3); } }

		public bool AccellerometerActive { get { return (_Info & 0b01000000) > 0; } }

		public bool ImpedanceActive { get { return (_Info & 0b10000000) > 0; } }

		internal InfoStateLight (Byte[] contents_, long DataLength)
		{
			int test = Marshal.SizeOf (typeof (InfoStateLight));

			_Info = 0;
			BatteryPercent = 0;
			StimBatteryPercent = 0;
			LoadPercent = 0;

			if (contents_ != null)
			{
				fixed (byte* ptr = contents)
					for (int i = 0; i < DataLength && i < 4; i++)
						ptr [i] = contents_ [i];
			}
		}

		public override string ToString ()
		{
			StringBuilder sb = new StringBuilder ();

			// The first BAT label prints the 3-bit health code and the second prints the
			// BatteryPercent byte.
			sb.Append ("BAT: ");
			sb.Append (BatteryHealth);
			sb.Append (" SD: ");
			sb.Append (SDState);
			sb.Append (" ACC: ");
			sb.Append (AccellerometerActive);
			sb.Append (" IMP: ");
			sb.Append (ImpedanceActive);
			sb.Append (" BAT: ");
			sb.Append (BatteryPercent);
			sb.Append (" STIMBAT: ");
			sb.Append (StimBatteryPercent);

			return sb.ToString ();
		}

	}

	public class InfoBoxInfoState : InfoBox, IInfoBoxRecording, IInfoBoxSDState, IInfoBoxBatteryState
	{
		InfoState infostate__;

		public InfoBoxInfoState (Byte[] contents_, long DataLength)
		{
			infostate__ = new InfoState (contents_, DataLength);
		}

		/// <summary>
		/// Each getter returns one raw field from the record without any conversion.
		/// </summary>
		public
			int
			GetRecordLength ()
		{
			return infostate__.RecordSize;
		}

		public
			int
			GetRecordLengthLimit ()
		{
			return infostate__.RecordLimit;
		}

		public
			byte
			GetTimeOut ()
		{
			return infostate__.StandByTimeOut;
		}

		public
			SDCardState
			GetSDState ()
		{
			return infostate__.SDState;
		}

		/// <summary>
		/// Unlike the other boxes, this one returns the record's own BatteryPercent byte instead of
		/// applying InfoBox.HealthToPercent to the 3-bit health code.
		/// </summary>
		public
			int
			GetBatteryPercent ()
		{
			return infostate__.BatteryPercent;
		}

		public override string ToString ()
		{
			return infostate__.ToString ();
		}
	}
}
