/*
 * Wraps a received operation reply and reads typed values from it. Each accessor first checks the
 * op code, and for info replies also the ID code, before reading Data, whose first byte is the ID
 * code. A mismatch gives the default false, null or 255.
 */
using System;
using System.Linq;
using System.Text;

namespace Ralvidor.Essentials.Elratro
{
	public class PacketOperationAnswer : PacketData
	{
		public PacketOperationAnswer(Byte[] contents) : base(contents)
		{
			packetType = ElratroConst.PacketType.OperationAnswer;
		}

		/// <summary>
		/// Creates a reply with only the type set. Contents and Data stay null, so every accessor
		/// returns its default.
		/// </summary>
		public PacketOperationAnswer(ElratroConst.PacketType packetType) : base(null)
		{
			this.packetType = packetType;
		}
		
		/// <summary>
		/// Outputs are zeroed first, so a caller sees 0 on failure. Success needs op code 0xF3 and
		/// a size byte of exactly 3.
		/// </summary>
		public bool GetRevisionInfo(ref byte OxyRevision, ref byte BluetoothRevision, ref byte USBRevision)
        {
			OxyRevision = 0;
			BluetoothRevision = 0;
			USBRevision = 0;
			if (OpCode == 0xF3)
			{
				if (Data != null)
				{
					if (Data.Length == 3)
					{
						OxyRevision = Data[0];
						BluetoothRevision = Data[1];
						USBRevision = Data[2];
						return true;
					}
				}
			}
			return false;
		}

		unsafe public string GetModelName()
		{
			if (OpCode == 0xF4)
			{
				if (IDCode == 0x05)
				{
					if (Data != null)
					{
						string str = null;
						fixed (byte* dataPtr = &Data[0])
						{
							// Data[0] holds the ID code, so decoding starts at offset 1 and covers
							// the remaining Data.Length-1 bytes.
							str = StringOperations.DecodeString(dataPtr, 1, Data.Length-1);
						}
						return str;
					}
				}
			}
			return null;
		}

		unsafe public string GetSerialNumber()
		{
			if (OpCode == 0xF4)
			{
				if (IDCode == 0x02)
				{
					if (Data != null)
					{
						string str = null;
						fixed (byte* dataPtr = &Data[0])
						{
							// exclude the last symbol '\0'
							str = StringOperations.DecodeString(dataPtr, 1, Data.Length-2);
						}
						return str;
					}
				}
			}
			return null;
		}

		public int BlueToothTimeoutResult()
        {
			if(OpCode == 0xF5)
            {
				if (IDCode == 0x04)
				{
					if (Data != null)
                    {
						// Data[0] is the ID code, so the result is the byte after it.
						byte result = Data[1];
						return result;
					}
				}
			}

			return 255;
		}

		/// <summary>
		/// Shows only the packet type name.
		/// </summary>
		public override string ToString()
		{
			StringBuilder Text = new StringBuilder();

			Text.Append(packetType);

			return Text.ToString();
		}

	} // End of Class: PacketOperationAnswer


} // End of Enclosure: 
