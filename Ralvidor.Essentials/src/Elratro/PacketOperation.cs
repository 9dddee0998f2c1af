/*
 * Builds an outgoing operation frame: STX, op code, length, payload, checksum, ETX. With no
 * payload it builds the four bytes STX, op code, 0, ETX. packetType stays Unknown.
 */
using System;

namespace Ralvidor.Essentials.Elratro
{
	public class PacketOperation: PacketData
	{
		public PacketOperation(ElratroConst.OperationCode op, Byte[] data = null)
        {
			Byte datalen = 0;
			if(data != null)
            {
				// Payload bytes beyond the first 255 are dropped.
				if(data.Length > 255)
					datalen = 255;
				else
					datalen = (Byte)data.Length;
			}
			Byte[] contents = null;
			if(datalen > 0)
            {
				int cntlength = (4 + datalen + 1);
				contents = new Byte[cntlength];
				contents[0] = ElratroConst.STX;
				contents[1] = (Byte)op;
				// The length byte counts the payload plus the checksum, so 3 payload bytes give 4.
				contents[2] = (Byte)(datalen+1);
				int ptr = 3;
				for (int i = 0; i < datalen; i++)
				{
					contents[ptr++] = data[i];
				}
				ptr = 3;
				// The checksum is a byte sum that wraps at 256. It covers only the payload, except
				// for SETDATAFORMAT, where it starts at the op code. For SETDATAFORMAT with
				// payload 02 it is 70+02+02 = 74 hex.
				if (op == ElratroConst.OperationCode.OPCODE_SETDATAFORMAT)
					ptr = 1;
				Byte checksum = 0;
				for (int i = ptr; i < contents.Length - 2; i++)
				{
					checksum += contents[i];
				}
				contents[contents.Length - 2] = checksum;
				contents[contents.Length - 1] = ElratroConst.ETX;
			}
			else
			{
				contents = new Byte[(4 + datalen)];
				contents[0] = ElratroConst.STX;
				contents[1] = (Byte)op;
				contents[2] = datalen;
				contents[3] = ElratroConst.ETX;
			}

			Contents = new Byte[contents.Length];
			contents.CopyTo(Contents, 0);
		}
	} // End of Class: PacketOperation
} // End of Enclosure: 
