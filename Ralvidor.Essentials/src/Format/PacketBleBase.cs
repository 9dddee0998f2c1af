/*
 * Base for BLE packets whose type, timestamp and counter are fixed by the constructor. Clone is a
 * shallow memberwise copy, so array fields of subclasses stay shared with the clone.
 */
using System;

namespace Ralvidor.Essentials.Format
{
    public class PacketBleBase : ICloneable
    {
		public BLEPacketType PacketType { get; private set; }
		public DateTimeOffset TimeOffset { get; private set; }
		public int Counter { get; private set; }

		public PacketBleBase(BLEPacketType PacketType, DateTimeOffset TimeOffset, int Counter)
        {
			this.PacketType = PacketType;
			this.TimeOffset = TimeOffset;
			this.Counter = Counter;
        }

		public object Clone()
        {
			object obj = this.MemberwiseClone();
			return obj;
		}
	}
}
