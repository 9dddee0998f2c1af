/*
 * Byte element types: 0 to 3 and 4 to 9 are plain codes, and Empty is 0xff.
 */
using System;


namespace Ralvidor.Essentials {
	public enum InfoChannelElementType : Byte {
		Undetermined = 0x00
		,Impedance = 0x01
		,DC = 0x02
		,Battery = 0x03
		,Empty = 0xff,

		// names other parts use
		Binary_Data = 4,
		Complete = 5,
		Flag = 6,
		HighFrequency = 7,
		InfoIndex = 8,
		LowFrequency = 9,
	};

}
