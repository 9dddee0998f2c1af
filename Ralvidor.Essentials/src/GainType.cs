namespace Ralvidor.Essentials {
	/// <summary>
	/// Default is zero; BIO and REF follow as 1 and 2.
	/// </summary>
	public enum GainType { Default, BIO, REF,

		// names other parts use
		EEG = Default,
		Poly = BIO,
		Reference = REF,
	};
}
