/*
 * UInt32 bit set of supported referent modes, each name a single bit; CustomAny and CustomLimited
 * sit high and Auto is the top bit.
 */
using System;


namespace Ralvidor.Essentials {
	public enum ReferentOperationModeSupportMask : UInt32 {
		AAOn = 0x00000001,
		AAOff = 0x00000002,
		Ground = 0x00000004,
		A1 = 0x00000010,
		A2 = 0x00000020,
		REF = 0x00000100,
		AASum_ = 0x00000200,
		AASumEx = 0x00000400,
		REFAUX = 0x00000800,
		CustomCz = 0x00001000,
		CustomAny = 0x10000000,
		CustomLimited = 0x20000000,
		CH1_2 = 0x00080000,
		Auto = 0x80000000
	};

}
