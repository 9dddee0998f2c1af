namespace Ralvidor.Essentials {
	/// <summary>
	/// EEGSup and the other 536870912-based values carry the outer sphere bit; 268435456-based
	/// values carry the inner one, and the extra 256 is the central bit.
	/// </summary>
	public enum USTID : uint {
		None = 0x00000000
		,EEGCentral = 0x00000100
		,EEGSup = 536870912 + 1
		,EEGBase = 268435456 + 2
		,EEGBaseZ_C = 268435456 + 256 + 4
		,EEG_Out = 536870912 + 8
		,EEG_Pg = 536870912 + 16
		,EEG_Ext = 268435456 + 32
		,EEG_Hi = 268435456 + 64
		,EEG_f = 268435456 + 128 
		,EEGBaseC = 268435456 + 256 + 2
		,EEG_PgC = 536870912 + 16 + 256
		,EEG_ExtC = 268435456 + 32 + 256
		,EEG_HiC = 268435456 + 64 + 256

		,EEGSub_BaseGroup = EEGBase | EEGBaseC | EEGBaseZ_C

		,EEGSphereInner = 0x10000000
		,EEGSphereOuter = 0x20000000
		,EEGMask = 0xF0000FFF
		,BIOBase = 0x00001000
		,BIOSup = 0x00002000
		,PulseBase = 0x00010000
		,Average = 0x01000000
		,Ears = 0x02000000
		,GND = 0x04000000
		,EarsEx = 0x08000000
		,DigitalBase = 0x00100000

		,Any = 0xffffffff
	};



}
