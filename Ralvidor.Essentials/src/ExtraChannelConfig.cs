/*
 * Defines a 32-bit set of optional device channels, one bit per name, except that
 * InfoValueChannelEnabled joins two bits, None is the empty set and All the full one.
 */
using System;


namespace Ralvidor.Essentials {
	/// <summary>
	/// InfoValueChannelEnabled is 0x300, the union of the impedance bit 0x100 and the DC bit 0x200.
	/// </summary>
	public enum ExtraChannelConfig : UInt32 { None = 0x00000000, AccelerometerChannelEnabled = 0x00000002, SyncChannelsEnabled = 0x00000004, FeedbackChannelEnabled = 0x00000008, PulseOximeterChannelsEnabled = 0x00000010, PolyToEEGModeEnabled = 0x00000080, InfoValueChannelEnabled = 0x00000300, InfoValue_ImpedancelDataEnabled = 0x00000100, InfoValue_DCDataEnabled = 0x00000200, EventsEnabled = 0x00000800, All = 0xffffffff,

		// names other parts use
		ACC_CHANNEL_ENABLED = 1,
		/// <summary>
		/// From here to QualityInfo 0x80000000, each name takes a bit that no earlier value uses.
		/// </summary>
		Accelerometer = 32,
		ChangeReferentModeOnFly = 64,
		EnableAccelerometer = 1024,
		EnableCompression = 4096,
		EnableImpedance = 8192,
		EnableImpedanceOptimization = 16384,
		EnablePulseOxy = 32768,
		EnableReferentialSelection = 0x10000,
		EnableSynchro = 0x20000,
		Events = 0x40000,
		Extension = 0x80000,
		ExtraSensor = 0x100000,
		FORCE_GND_IMPEDANCE = 0x200000,
		ImpedanceInfo = 0x400000,
		ImpedanceMeter = 0x800000,
		LEAD_BIAS_DC_CHANNEL_ENABLED = 0x1000000,
		LEAD_BIAS_IMPEDANCECALCULATION = 0x2000000,
		LOCAL_BIAS_CHANNEL_ENABLED = 0x4000000,
		Mic = 0x8000000,
		Photo = 0x10000000,
		PolyToEEG = 0x20000000,
		PolyToEEGMode = 0x40000000,
		QualityInfo = 0x80000000,
		/// <summary>
		/// REG through Wider (2049 to 2052) are not single bits: each one includes the
		/// EventsEnabled bit 0x800, so a test against EventsEnabled also matches them.
		/// </summary>
		REG = 2049,
		RectoCrocDetector = 2050,
		Status = 2051,
		Wider = 2052,
	};
}
