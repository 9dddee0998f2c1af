/*
 * Name kinds for a UID: Default is -1, and the others number 0 to 14 in sequence.
 */
namespace Ralvidor.Essentials {
	public enum UIDNameType {
		Default = -1
		,Signal = 0
		,Impedance = 1
		,AlternateSignal = 2
		,Test = 3
		,Numeric = 4
		,Appearance = 5,

		// names other parts use
		Any = 6,
		CommonName = 7,
		Description = 8,
		Full = 9,
		NameOnly = 10,
		Normal = 11,
		Physical = 12,
		Thin = 13,
		Uniplat = 14,
	}

}
