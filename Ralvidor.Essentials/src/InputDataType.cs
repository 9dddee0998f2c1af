using System.Xml.Serialization;

namespace Ralvidor.Essentials {
	/// <summary>
	/// DataSignal is zero and the default.
	/// </summary>
	public enum InputDataType {
		// names other parts use (the EEG signal's and the impedance signal's under their other names)
		[XmlIgnore] Unknown = DataSignal,
		[XmlIgnore] Eeg = EEG,
 DataSignal = 0,		EEG = DataSignal,
		EEGSignal = DataSignal,
 ImpedanceSignal = 1,
		All = 2,
		Any = 3,
		Auto = 4,
		ContinuousRawData = 5,
		DataInt32_24Bit = 6,
		Device = 7,
		DeviceData = 8,
		EventData = 11,
		Hardware = 12,
		IT = ImpedanceSignal,
		Impedance = ImpedanceSignal,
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
