namespace Ralvidor.Essentials.Filtering {
	/// <summary>
	/// Режимы работы фильтров НЧ и ВЧ
	/// </summary>
	public enum FilterListOptions { None = 0x00, LowPassEnabled = 0x0001, LowPassMask = 0x000f, HighPassEnabled = 0x0010, HighPassMask = 0x00f0, Notch50HzEnabled = 0x0100, Notch60HzEnabled = 0x0200, NotchHzMask = 0x0f00, NotchEnabled = 0x1000, NotchMultipleEnabled = 0x2000, NotchWideEnabled = 0x4000,  NotchMask = 0xff00,

		// names other parts use
		CustomNotch = 16385,
		FIRFilters = 16386,
		IIRFilters = 16387,
		Notch50 = 16388,
		Notch60 = 16389,
		WideNotch = 16390,
	};
}
