namespace Ralvidor.Essentials {
	/// <summary>
	/// DataSignal is zero and the default.
	/// </summary>
	public enum InputDataType { DataSignal, ImpedanceSignal,

		// names other parts use
		Unknown = DataSignal,
		Eeg = EEG,
		All = 2,
		Any = 3,
		Auto = 4,
		ContinuousRawData = 5,
		DataInt32_24Bit = 6,
		Device = 7,
		DeviceData = 8,
		EEG = 9,
		EEGSignal = 10,
		EventData = 11,
		Hardware = 12,
		IT = 13,
		Impedance = 14,
		Measure = 15,
		Merged = 16,
		Montage = 17,
		Numeric = 18,
		Output = 19,
		Polysomnography = 20,
		Raw = 21,
		RawData = 22,
		Spectrogram = 23,
	};

}
