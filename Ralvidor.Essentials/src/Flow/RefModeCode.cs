namespace Ralvidor.Essentials.Flow {
	/// <summary>
	/// Расположения опорного контакта
	/// </summary>
	public enum RefModeCode : byte { REF = 0x00, A1 = 0x01, T3 = 0x02, C3 = 0x03, CZ = 0x04, C4 = 0x05, T4 = 0x06, A2 = 0x07, AA = 0x08 };

}
