/*
 * Adds Data, the payload cut from Contents starting at the ID-code offset and DataSize bytes long.
 * For example, Contents 02 F3 04 A B C D gives DataSize 4 and Data A B C D.
 */
using System;

namespace Ralvidor.Essentials.Elratro
{
    abstract public class PacketData : PacketBase
    {
		// данные пакета начиная с кода идентификатора
		public Byte[] Data { get; protected set; }

		public PacketData() : base()
        {
        }

		public PacketData(Byte[] contents) : base(contents)
		{
			if (contents != null)
			{
				int DataLength = this.DataSize;
				if (DataLength > 0)
				{
					Data = new Byte[DataLength];
					for (int i = 0; i < DataLength; i++)
                    {
						int dataPtr = ElratroConst.PacketIDCodePosition + i;
						// If the frame is shorter than its size byte claims, the copy stops early
						// and the rest of Data stays zero.
						if (dataPtr >= contents.Length)
							break;
						Data[i] = contents[dataPtr];
					}
				}
			}
		}

	} // End of Class: PacketData
} // End of Enclosure: 
