/*
 * Encodes a body position as 32-bit flags: head directions in the low byte, chest directions in
 * the next byte and undetermined markers in the high half, with zero meaning not available.
 */
using System;
using System.Xml.Serialization;


namespace Ralvidor.Essentials {
	/// <summary>
	/// Флаговое представление позиции, удобное для отображения на экране.
	/// </summary>
	public enum GeneralizedBodyPosition : UInt32 {
		// names other parts use
		[XmlIgnore] NONE = NotAvailable,
		[XmlIgnore] None = NotAvailable,
 NotAvailable = 0x00000000,		UNDEFINED = NotAvailable,
 HeadUp = 0x00000001, HeadDown = 0x00000002, HeadLeft = 0x00000004, HeadRight = 0x00000008, UndeterminedHead = 0x00010000, ChestUp = 0x00000100, ChestDown = 0x00000200, ChestLeft = 0x00000400,  ChestRight = 0x00000800, UndeterminedChest = 0x00020000, Undetermined = 0xffff0000,
		/// <summary>
		/// From LZoneSittingRight 0x40000 on, the values fall in the high half that Undetermined
		/// covers, so they match a test against it.
		/// </summary>
		Abdominal = 16,
		Down = 32,
		ErrorMask = 64,
		LZoneLeftArm = 128,
		LZoneLeftLeg = 4096,
		LZoneRightArm = 8192,
		LZoneRightLeg = 16384,
		LZoneSittingLeft = 32768,
		LZoneSittingRight = 0x40000,
		Left = 0x80000,
		Rear = 0x100000,
		Right = 0x200000,
		Stand = 0x400000,
	};

}
