/*
 * Packet that reports an Int32 type code and an Int32 subtype code.
 */
using System;


namespace Ralvidor.Essentials {
	public interface IThreadablePacket {
		Int32 GetPacketTypeCode();
		Int32 GetPacketSubTypeCode();
	}

}
