namespace Ralvidor.Essentials {
	/// <summary>
	/// Values after Default count up from 2; Trigger is fixed at 99.
	/// </summary>
	public enum MeasureUnits {
		None = 0,
		Default = 1,
		V,
		Ohm,
		Frequency,
		Degree,
		Angle,
		Newton,
		Db,
		Temperature,
		Pressure,
		Humidity,
		Saturation,
		CHR,
		V_SQR,
		V_SQRT,
		bpm,
		Percent,
		Quantity,
		TimeLine,
		Seconds,
		Ratio,
		Common,
		VPerCM,
		VPerMM,
		Trigger = 99
	};

}
