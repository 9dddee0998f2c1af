/*
 * BLE packet of type Elratro_Plesm holding a short sample array; SetData stores the caller's array
 * reference without copying it.
 */
using Ralvidor.Essentials.Format;
using System;

namespace Ralvidor.Essentials.Elratro
{
	public class PacketBlePlesm : PacketBleBase
	{
		public short[] pdata = null;
	
		public PacketBlePlesm(DateTimeOffset TimeOffset, int Counter) : base(BLEPacketType.Elratro_Plesm, TimeOffset, Counter)
		{
		}

		public void SetData(short[] pdata)
		{
			this.pdata = pdata;
		}
	}
}
