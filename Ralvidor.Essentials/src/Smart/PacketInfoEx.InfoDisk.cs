/*
 * Decodes a disk-information record. InfoDisk overlays a 30-byte buffer with cluster counts, bytes
 * per cluster, a FAT type byte and three per-sample sizes, and InfoBoxInfoDisk answers the
 * disk-information interface from it. In this record, GetBytesPerSample uses the sample mode to
 * choose which size field to return.
 */
namespace Ralvidor.Essentials.Smart
{
	using System;
	using System.Linq;
	using System.Text;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Offsets are built from SmartConst.DwordSize and WordSize: the three 32-bit fields come
	/// first, followed by three single bytes and a 16-bit value, with no padding.
	/// </summary>
	[StructLayout (LayoutKind.Explicit, Pack = 1)]
	internal
		unsafe struct InfoDisk
	{
		[FieldOffset (0)]
		internal fixed byte contents [30];

		[FieldOffset (0)]
		internal int TotalClusters;
		
		[FieldOffset (SmartConst.DwordSize + 0)]
		internal int FreeClusters;
		
		[FieldOffset (SmartConst.DwordSize * 2 + 0)]
		public int BytesPerCluster;
		
		[FieldOffset (SmartConst.DwordSize * 3 + 0)]
		public Byte BytesPerDiscrete;
		
		[FieldOffset (SmartConst.DwordSize * 3 + 1)]
		public Byte FatType;
		
		[FieldOffset (SmartConst.DwordSize * 3 + 2)]
		public Byte BytesPerDiscrete8x8;

		[FieldOffset (SmartConst.DwordSize * 3 + 3)]
		public short BytesPerDiscrete64x8;

		[FieldOffset (SmartConst.DwordSize * 3 + SmartConst.WordSize * 2 + 1)]
		internal fixed byte Reserved [13];

		internal InfoDisk (Byte[] contents_, long DataLength)
		{
			int test = Marshal.SizeOf (typeof (InfoDisk));

			// The named fields are zeroed first, so a short payload leaves later values at zero.
			// The copy stops at 30 bytes however large DataLength is.
			TotalClusters = 0;
			FreeClusters = 0;
			BytesPerCluster = 0;
			BytesPerDiscrete = 0;
			FatType = 0;
			BytesPerDiscrete8x8 = 0;
			BytesPerDiscrete64x8 = 0;

			if (contents_ != null)
			{
				fixed (byte* ptr = contents)
				for (int i = 0; i < DataLength && i < 30; i++)
					ptr [i] = contents_ [i];
			}
		}

		public override string ToString ()
		{
			StringBuilder sb = new StringBuilder ();

			sb.Append ("\nTotalClusters: ");
			sb.Append (TotalClusters);
			sb.Append ("\nFreeClusters: ");
			sb.Append (FreeClusters);
			sb.Append ("\nBytesPerCluster: ");
			sb.Append (BytesPerCluster);
			sb.Append ("\nBytesPerDiscreet: ");
			sb.Append (BytesPerDiscrete);
			sb.Append ("\nBytesPerDiscreet(8х8): ");
			sb.Append (BytesPerDiscrete8x8);
			sb.Append ("\nBytesPerDiscreet(64х8): ");
			sb.Append (BytesPerDiscrete64x8);
			sb.Append ("\nFAT: ");
			sb.Append (FatType);

			return sb.ToString ();
		}
	}

	public class InfoBoxInfoDisk : InfoBox, IInfoBoxDiskInformation
	{
		InfoDisk infoDisk__;
		
		public InfoBoxInfoDisk (Byte[] contents_, long DataLength)
		{
			infoDisk__ = new InfoDisk (contents_, DataLength);
		}

		public
			long
			GetTotalClusters ()
		{
			return infoDisk__.TotalClusters;
		}

		public
			long
			GetFreeClusters ()
		{
			return infoDisk__.FreeClusters;
		}

		public
			int
			GetBytesPerCluster ()
		{
			return infoDisk__.BytesPerCluster;
		}

		public
			int
			GetBytesPerSample (BytesPerSampleMode Mode)
		{
			// _8x8 picks BytesPerDiscrete8x8, and _64x8 picks the 16-bit BytesPerDiscrete64x8. Any
			// other mode, Default included, falls through to BytesPerDiscrete.
			switch (Mode)
			{
				case BytesPerSampleMode._8x8:
					return infoDisk__.BytesPerDiscrete8x8;

				case BytesPerSampleMode._64x8:
					return infoDisk__.BytesPerDiscrete64x8;

				default: break;
			}

			return infoDisk__.BytesPerDiscrete;
		}

		public override string ToString ()
		{
			return infoDisk__.ToString ();
		}
	}
}
