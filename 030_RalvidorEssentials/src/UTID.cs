namespace Ralvidor.Essentials {
	/// <summary>
	/// EMI 0x0ffff covers all the low bits, EEG through AD.
	/// </summary>
	public enum UTID : uint {
		NOP,
		EEG=0x10,
		BIO=0x20,
		EXTRA=0x40,
		PULSE=0x100,
		AD=0x200,
		SRV=0x10000,
		REF=0x20000,
		EMI=0x0ffff,
		ANY=0xffffffff
	};

}
