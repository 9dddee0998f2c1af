/*
 * UInt32 attribute bits in the top byte; Referent and Charging share 0x20000000, and
 * DataTypeUndetermined includes the DC bit.
 */
using System;


namespace Ralvidor.Essentials {
	public enum InfoChannelElementAttributes : UInt32 {
		None = 0x00000000
		,UpperData = 0x80000000
		,Active = 0x40000000
		,Referent = 0x20000000
		,Charging = 0x20000000
		,DC = 0x04000000
		,DataTypeUndetermined = 0x0C000000
	};

}
