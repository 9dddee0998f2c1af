namespace Ralvidor.Essentials.Calibration {
	/// <summary>
	/// Типы источников для загрузки профиля калибровки
	/// </summary>
	public enum CalibrationProfileSource { Unknown = 0, ReadFromCal = 1, ReadFromXML = 2, ReadFromMemory = 3 };

}
