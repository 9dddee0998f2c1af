namespace Ralvidor.Processing
{
	/// <summary>
	/// How a calculator's values are turned into the values shown (units, roots, ratios).
	/// Default, DEFAULT and default_mode are one value under the spellings its callers use.
	/// </summary>
	public enum DataValueProcessingMode
	{
		DEFAULT = 0,
		Default = DEFAULT,
		default_mode = DEFAULT,
		/// <summary>The calculator's own data, as the window's value mode reads it.</summary>
		Original = DEFAULT,
		ADC,
		CalcScale,
		CorrelationMode,
		POWER_COHERENCE,
		DataValueProc_PeakToPeak,
		Difference,
		ModeAbsolute = Difference + 2,
		ModeRelative,
		ModeSQRT,
		ModeSQRTSQRT,
		power_in_amplitudes,
		sqrt_amplitudes_in_amplitudes,
		first_fr_as_sqrt_units,
		second_fr_as_sqrt_units,
		special_working_debug_mode_1,
		inter_hemispheric_coherence
	}
}
