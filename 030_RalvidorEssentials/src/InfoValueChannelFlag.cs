namespace Ralvidor.Essentials {
	/// <summary>
	/// Flags; ExtendedVersion is the lowest bit, and the data kinds follow at 0x2, 0x4 and 0x8.
	/// </summary>
	public enum InfoValueChannelFlag {
		Unknown = 0		
		,ExtendedVersion = 0x1
		,ImpedanceData = 0x2
		,DCData = 0x4
		,BatteryData = 0x8
	};

}
