/*
 * Decodes a five-byte signal frame. Bytes 1 and 2 form a big-endian value offset by 32768, so 80
 * 00 gives PlethData 0 and 7F FF gives -1. ServiceData packs bytes 0, 3 and 4 into bits 0-23. It
 * puts 127 into bits 24-31 when byte 4 differs from the low byte of the sum of bytes 0-3.
 */
using System;

namespace Ralvidor.Essentials.Elratro
{
    public class PacketSignals : PacketData
    {
		public ElratroConst.SignalPacketPrecision Precision { get; private set; }
		public int PlethData { get; private set; }
		public int ServiceData { get; private set; }

		public PacketSignals(Byte[] contents, ElratroConst.SignalPacketPrecision Precision) : base(contents)
        {
			packetType = ElratroConst.PacketType.Signal;

			this.Precision = Precision;
			int value = contents[1];
			value <<= 8;
			value |= (int)contents[2];
			PlethData = value - 32768;
			int sum = 0;
			for(int i=0; i<4; i++)
            {
				sum += contents[i];
            }
			Byte checksumError = (Byte)((contents[4] == (Byte)sum) ? 0 : 127);
			ServiceData = (int)contents[0];
			ServiceData |= (int)(contents[3] << 8);
			ServiceData |= (int)(contents[4] << 16);
			ServiceData |= (int)(checksumError << 24);
        }
	} // End of Class: PacketSignals
} // End of Enclosure: 
