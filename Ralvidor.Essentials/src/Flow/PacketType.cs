/*
 * Byte packet kinds numbered 0 to 3: stream, ack, poll and control.
 */
namespace Ralvidor.Essentials.Flow {
	public enum PacketType : byte { PCKT_STREAM = 0x00, PCKT_ACK = 0x01, PCKT_POLL = 0x02, PCKT_CONTROL = 0x03 };

}
