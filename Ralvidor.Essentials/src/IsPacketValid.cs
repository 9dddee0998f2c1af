/*
 * Predicate deciding whether a threadable packet is valid.
 */
using System;


namespace Ralvidor.Essentials {
	public delegate Boolean IsPacketValid(IThreadablePacket p);

}
