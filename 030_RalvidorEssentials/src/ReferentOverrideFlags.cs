namespace Ralvidor.Essentials {
	/// <summary>
	/// All is 0x000f and does not include Forced 0x0010.
	/// </summary>
	public enum ReferentOverrideFlags {
		None = 0x0000,
		StandaloneEnabled = 0x0001,
		HistoryEnabled = 0x0002,
		Any = 0x0004,
		Forced = 0x0010,
		All = 0x000f
	}
}
