/*
 * EMG BLE packet holding a reference to the caller's integer array; ToString shows only the time
 * and counter, not the values.
 */
using System;

namespace Ralvidor.Essentials.MKS
{
	public class PacketEMG : Format.PacketBleBase
	{
		public int[] Values;

		public PacketEMG(DateTimeOffset TimeOffset, int[] Values, int Counter) : base(Format.BLEPacketType.MKS_EMG, TimeOffset, Counter)
		{
			this.Values = Values;
		}

		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			sb.AppendFormat("Time {0} ", TimeOffset.ToString());
			sb.AppendFormat(" Counter {0} ", Counter);

			return sb.ToString();
		}
	}
}
