/*
 * Abstract base for Elratro packets that keeps the raw frame bytes in Contents and reads header
 * fields from fixed offsets in it. Subclasses fill Contents through the copying constructor or the
 * protected setter, and they set packetType themselves. OpCode, DataSize and IDCode return 0 when
 * Contents is null or too short to hold that byte.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Ralvidor.Essentials.Elratro
{
    abstract public class PacketBase : IThreadablePacket
    {
		private ElratroConst.PacketType _packetType = ElratroConst.PacketType.Unknown;

		public ElratroConst.PacketType packetType
		{
			get { return _packetType; }
			set { _packetType = value; }
		}

        /// <summary>
        /// Returns the enum's numeric value, so an OperationAnswer packet gives 4.
        /// </summary>
        public int GetPacketTypeCode()
        {
			return (int)packetType;
        }

        public virtual int GetPacketSubTypeCode()
        {
			return 0;
        }

		// operation code
		public byte OpCode
		{
			get
			{
				if (Contents != null)
				{
					if (Contents.Length > 1)
						return Contents[1];
				}
				return 0;
			}
		}

		public int DataSize
		{
			get
			{
				if (Contents != null)
				{
					if (Contents.Length > 2)
					{
						// The size is a single unsigned byte, so it runs from 0 to 255. PacketData
						// uses it as the number of payload bytes, counted from the ID code.
						int size = (int)Contents[2];
						return size;
					}
				}
				return 0;
			}
		}

		public byte IDCode
		{
			get
			{
				if (Contents != null)
				{
					if (Contents.Length > 3)
						return Contents[3];
				}
				return 0;
			}
		}

		// тело пакета включая заголовок и контрольную сумму
		public Byte[] Contents { get; protected set; }

		// длина тела пакета
		public int ContentsLength { get { return Contents != null ? Contents.Length : 0; } }

		public PacketBase()
        {
        }

		/// <summary>
		/// Copies the array so later changes to the caller's buffer don't reach the packet. A null
		/// argument leaves Contents null.
		/// </summary>
		public PacketBase(Byte[] contents)
		{
			if (contents != null)
			{
				Contents = new Byte[contents.Length];
				contents.CopyTo(Contents, 0);
			}
		}

		public override string ToString()
        {
            StringBuilder Text = new StringBuilder();

			return Text.ToString();
		}

		public int GetDataSize()
		{
			return 0;
		}
	} // End of Class: PacketBase
} // End of Enclosure: 
