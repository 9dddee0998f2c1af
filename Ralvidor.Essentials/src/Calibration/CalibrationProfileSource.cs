namespace Ralvidor.Essentials.Calibration {
	/// <summary>
	/// Типы источников для загрузки профиля калибровки
	/// </summary>
	public enum CalibrationProfileSource { Unknown = 0, ReadFromCal = 1, ReadFromXML = 2, ReadFromMemory = 3,

		// names other parts use
		File = 4,
	};

}
