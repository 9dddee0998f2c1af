using System;


namespace Ralvidor.Essentials {
	/// <summary>
	/// InfoValueChannelEnabled is 0x300, the union of the impedance bit 0x100 and the DC bit 0x200.
	/// </summary>
	public enum ExtraChannelConfig : UInt32 { None = 0x00000000, AccelerometerChannelEnabled = 0x00000002, SyncChannelsEnabled = 0x00000004, FeedbackChannelEnabled = 0x00000008, PulseOximeterChannelsEnabled = 0x00000010, PolyToEEGModeEnabled = 0x00000080, InfoValueChannelEnabled = 0x00000300, InfoValue_ImpedancelDataEnabled = 0x00000100, InfoValue_DCDataEnabled = 0x00000200, EventsEnabled = 0x00000800, All = 0xffffffff };
}
