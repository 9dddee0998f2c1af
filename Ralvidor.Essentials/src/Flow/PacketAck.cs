/*
 * Acknowledgement packet whose struct overlays its fields on one byte image. The header sits at
 * offset 0, a command counter at 17 and the result byte at 18, which Result casts to AckResult.
 */
using System.Runtime.InteropServices;

namespace Ralvidor.Essentials.Flow
{
	public class PacketAck : PacketBase
	{
		[StructLayout(LayoutKind.Explicit, Pack = 1)]
		public struct PacketAsk_
		{
			[FieldOffset(0)]
			unsafe internal fixed byte Contents[1];
			[FieldOffset(0)]
			public PacketHeader_ header;
			[FieldOffset(17)]
			public byte CmdCtr;
			[FieldOffset(18)]
			public byte Result;
		}

		public PacketAsk_ packetdata;
		public AckResult Result { get { return (AckResult)packetdata.Result; } }



		/// <summary>
		/// Copies this packet's header into the base class's packetdata so both hold the same
		/// header.
		/// </summary>
		public override void UpdateHeaderData()
		{
			base.packetdata.header = packetdata.header;
		}

		public override int GetStructureSize()
		{
			return Marshal.SizeOf(typeof(PacketAsk_));
		}
	}
}
