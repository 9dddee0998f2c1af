/*
 * Continuous-mode BLE reading of status, battery, pulse, saturation and amplitude index. The flag
 * properties each test one bit of Status: 0x20 low battery, 0x10 sensor, 0x08 searching, 0x02 weak
 * signal.
 */
using System;

namespace Ralvidor.Essentials.Format.Elratro
{
	public class PacketBleContinuous : PacketBleBase
	{
		public byte Status;
		public byte Battery;
		public short Pulse;
		public short Sat;
		public int AmplitudeIndex;

		public PacketBleContinuous(DateTimeOffset TimeOffset, int Counter) : base(BLEPacketType.Elratro_Continuous, TimeOffset, Counter)
		{
		}

		public bool LowBatteries
		{
			get { return (Status & 0x20) > 0; }
		}

		public bool SensorAlarm
		{
			// The test is inverted: the alarm is on when bit 0x10 is clear, so Status 0x30 gives L
			// True and SA False.
			get { return (Status & 0x10) == 0; }
		}

		public bool WeakSignal
		{
			get { return (Status & 0x02) > 0; }
		}

		public bool Searching
		{
			get { return (Status & 0x08) > 0; }
		}


		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			sb.AppendFormat("Status {0} L:{1} SA:{2} WS:{3} SS:{4}",
				Status.ToString("X2"),
				LowBatteries,
				SensorAlarm,
				WeakSignal,
				Searching);
			sb.AppendFormat("Bat {0} ", Battery);
			sb.AppendFormat("Counter {0} ", Counter);
			sb.AppendFormat("AI {0} ", AmplitudeIndex);
			sb.AppendFormat("Sat {0} ", Sat);
			sb.AppendFormat("Pulse {0} ", Pulse);

			return sb.ToString();
		}


	}
}
