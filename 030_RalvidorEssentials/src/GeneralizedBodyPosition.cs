using System;


namespace Ralvidor.Essentials {
	/// <summary>
	/// Флаговое представление позиции, удобное для отображения на экране.
	/// </summary>
	public enum GeneralizedBodyPosition : UInt32 { NotAvailable = 0x00000000, HeadUp = 0x00000001, HeadDown = 0x00000002, HeadLeft = 0x00000004, HeadRight = 0x00000008, UndeterminedHead = 0x00010000, ChestUp = 0x00000100, ChestDown = 0x00000200, ChestLeft = 0x00000400,  ChestRight = 0x00000800, UndeterminedChest = 0x00020000, Undetermined = 0xffff0000 };

}
