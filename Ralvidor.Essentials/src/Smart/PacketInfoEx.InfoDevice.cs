/*
 * Decodes a 32-byte device record that holds identity, firmware version, referent and short bytes,
 * SD-card cluster counts, a per-sample size, a channel count and an electrode mode byte, all
 * behind one status byte. InfoDevice overlays those fields on a byte buffer filled by its
 * constructor. InfoBoxInfoDevice implements the identification, firmware, disk, SD, battery,
 * electrode and referent interfaces, each by reading one or a few fields.
 */
namespace Ralvidor.Essentials.Smart
{
	using System;
	using System.Linq;
	using System.Text;
	using System.Runtime.InteropServices;

	/// <summary>
	/// With Pack = 1 the fields sit back to back: the four 16-bit values at bytes 1–8, three
	/// referent bytes at 9–11, three short bytes at 12–14, the three 32-bit cluster fields at
	/// 15–26, and single bytes at 27–31. Multi-byte fields are unaligned and are read in the host's
	/// byte order.
	/// </summary>
	[StructLayout (LayoutKind.Explicit, Pack = 1)]
	internal
		unsafe struct InfoDevice
	{
		[FieldOffset (0)]
		internal fixed byte contents [32];

		[FieldOffset (0)]
		internal byte _Info;

		[FieldOffset (1)]
		internal short deviceID;

		[FieldOffset (3)]
		internal short deviceNum;

		[FieldOffset (5)]
		internal short programVer;

		[FieldOffset (7)]
		internal short programSubVer;

		
		[FieldOffset (9)]
		internal Byte referents1;

		[FieldOffset (10)]
		internal Byte referents2;

		[FieldOffset (11)]
		internal Byte referents3;


		[FieldOffset (12)]
		internal Byte shorts1;

		[FieldOffset (13)]
		internal Byte shorts2;

		[FieldOffset (14)]
		internal Byte shorts3;
		
		[FieldOffset (15)]
		internal int TotalClusters;
		
		[FieldOffset (19)]
		internal int FreeClusters;
		
		[FieldOffset (23)]
		public int BytesPerCluster;
		
		[FieldOffset (27)]
		public Byte BytesPerDiscrete;

		[FieldOffset (28)]
		internal Byte ReferentsHi;

		[FieldOffset (29)]
		internal Byte ShortsHi;

		[FieldOffset (30)]
		internal Byte ChannelCount;

		[FieldOffset (31)]
		internal Byte DryMode;


		/// <summary>
		/// Joins the three short bytes little-endian into a 24-bit value. For example, 0x01, 0x02
		/// and 0x03 give 0x030201 = 197121. ShortsHi at byte 29 is not part of it.
		/// </summary>
		public uint Shorts { get { return (uint)shorts1 | (uint)((uint)shorts2 << 8) | (uint)((uint)shorts3 << 16); } }

		/// <summary>
		/// Uses the same status-byte layout as the other info records: health in bits 0–2, SD state
		/// in bits 3–5, and flags in bits 6 and 7.
		/// </summary>
		public Byte BatteryHealth { get { return (Byte)(_Info & 0b00000111); } }

		public SDCardState SDState { get { return (SDCardState)(Byte)((_Info & 0b00111000) >> 3); } }

		public bool AccellerometerActive { get { return (_Info & 0b01000000) > 0; } }

		public bool ImpedanceActive { get { return (_Info & 0b10000000) > 0; } }
		
		internal InfoDevice (Byte[] contents_, long DataLength)
		{
			int test = Marshal.SizeOf (typeof (InfoDevice));
		
			// Every field is zeroed before the copy, so a payload shorter than 32 bytes leaves the
			// later fields, such as DryMode, at zero.
			_Info = 0;
			deviceID = 0;
			deviceNum = 0;
			programVer = 0;
			programSubVer = 0;
			referents1 = 0;
			referents2 = 0;
			referents3 = 0;
			shorts1 = 0;
			shorts2 = 0;
			shorts3 = 0;
			TotalClusters = 0;
			FreeClusters = 0;
			BytesPerCluster = 0;
			BytesPerDiscrete = 0;
			ReferentsHi = 0;
			ShortsHi = 0;
			ChannelCount = 0;
			DryMode = 0;
		
			if (contents_ != null)
			{
				fixed (byte* ptr = contents)
					for (int i = 0; i < DataLength && i < 32; i++)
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
			sb.Append (" SHORTS: ");
			sb.Append (Shorts);
			sb.Append (" TotalClusters: ");
			sb.Append (TotalClusters);
			sb.Append (" FreeClusters: ");
			sb.Append (FreeClusters);
			sb.Append (" BytesPerCluster: ");
			sb.Append (BytesPerCluster);
			sb.Append (" BytesPerDiscreet: ");
			sb.Append (BytesPerDiscrete);
			sb.Append (" RefHi: ");
			sb.Append (ReferentsHi);
			sb.Append (" ShortsHi: ");
			sb.Append (ShortsHi);

			return sb.ToString ();
		}
	}

	public class InfoBoxInfoDevice : InfoBox, IInfoBoxDeviceIdentification, IInfoBoxFirmwareVersions, IInfoBoxDiskInformation, IInfoBoxSDState, IInfoBoxBatteryState, IInfoBoxElectrodeFlags, IInfoBoxReferents
	{
		InfoDevice infodevice__;

		public InfoBoxInfoDevice (Byte[] contents_, long DataLength)
		{
			infodevice__ = new InfoDevice (contents_, DataLength);
		}

		public
			short
			GetID ()
		{
			return
				infodevice__.deviceID;
		}

		/// <summary>
		/// For example, a raw 0xFFFF gives 65535 rather than the sign-extended 4294967295.
		/// </summary>
		public
			uint
			GetSerialNumber ()
		{
			// deviceNum is signed, so it is read as an unsigned 16-bit value before widening to
			// uint.
			return
				(uint)(ushort)infodevice__.deviceNum;
		}

		public
			short
			GetFirmwareMajor ()
		{
			return
				infodevice__.programVer;
		}

		public
			short
			GetFirmwareMinor ()
		{
			return
				infodevice__.programSubVer;
		}

		/// <summary>
		/// The signed 32-bit cluster counts are widened to long without change.
		/// </summary>
		public
			long
			GetTotalClusters ()
		{
			return
				infodevice__.TotalClusters;
		}

		public
			long
			GetFreeClusters ()
		{
			return
				infodevice__.FreeClusters;
		}

		public
			int
			GetBytesPerCluster ()
		{
			return
				infodevice__.BytesPerCluster;
		}

		/// <summary>
		/// Mode is not consulted: this record holds only one per-sample size, BytesPerDiscrete,
		/// which is returned for every mode.
		/// </summary>
		public
			int
			GetBytesPerSample (BytesPerSampleMode Mode)
		{
			return
				infodevice__.BytesPerDiscrete;
		}

		public
			SDCardState
			GetSDState ()
		{
			return infodevice__.SDState;
		}

		public
			int
			GetBatteryPercent ()
		{
			return InfoBox.HealthToPercent (infodevice__.BatteryHealth);
		}

		/// <summary>
		/// The raw DryMode byte is cast straight to the flags enum, so bits with no named member
		/// pass through.
		/// </summary>
		public
			ElectrodeHardwareFlags
			GetElectrodeFlags ()
		{
			return (ElectrodeHardwareFlags)infodevice__.DryMode;
		}

		public
			byte[]
			GetReferentBytes ()
		{
			// Returns four bytes: the three low referent bytes in order, then ReferentsHi from
			// byte 28 as the last element.
			byte[] ret = new byte [4];

			ret [0] = infodevice__.referents1;
			ret [1] = infodevice__.referents2;
			ret [2] = infodevice__.referents3;

			ret [3] = infodevice__.ReferentsHi;

			return ret;
		}

		public override string ToString ()
		{
			return infodevice__.ToString ();
		}
	}
}
