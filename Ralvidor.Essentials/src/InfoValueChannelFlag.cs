/*
 * Channel flag bits: each name is one single bit, from 0x1 up to 0x80000, so any set combines by
 * OR.
 */
namespace Ralvidor.Essentials {
	public enum InfoValueChannelFlag {
		Unknown = 0		
		,ExtendedVersion = 0x1
		,ImpedanceData = 0x2
		,DCData = 0x4
		,BatteryData = 0x8,

		// names other parts use
		AvailableAsComplete = 16,
		AvailableAsHFValue = 32,
		AvailableAsLFValue = 64,
		ButtonPressed = 128,
		/// <summary>
		/// DC and Impedance are separate bits from DCData and ImpedanceData; testing one does not
		/// see the other.
		/// </summary>
		DC = 256,
		DCSignal = 512,
		Extended = 1024,
		GLVAR_BATTERY = 2048,
		Impedance = 4096,
		IndexesOn = 8192,
		InfoValuePolysyn2 = 16384,
		InfoValuePolysyn3 = 32768,
		InfoValueRates = 0x10000,
		InfoValueReaction = 0x20000,
		MarksOn = 0x40000,
		Noise = 0x80000,
	};

}
