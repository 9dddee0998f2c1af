namespace Ralvidor.Essentials {
	/// <summary>
	/// Default is -1, so Signal can take the zero value.
	/// </summary>
	public enum UIDNameType {
		Default = -1
		,Signal = 0
		,Impedance = 1
		,AlternateSignal = 2
		,Test = 3
		,Numeric = 4
		,Appearance = 5
	}

}
