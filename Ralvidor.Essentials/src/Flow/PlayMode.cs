namespace Ralvidor.Essentials.Flow {
	/// <summary>
	/// Варианты записи данных ЭЭГ (Play)
	/// </summary>
	public enum PlayMode : byte { EEG = 0x00, TEST = 0x01, IMPEDANCE = 0x02, EEG_FULL = 0x03 };

}
