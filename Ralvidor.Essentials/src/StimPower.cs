namespace Ralvidor.Essentials {
	/// <summary>
	/// Values 0 to 3 stand for the 25 to 100 percent steps.
	/// </summary>
	public enum StimPower
{
	P25 = 0,
	P50 = 1,
	P75 = 2,
	P100 = 3,

	// names other parts use
	Default = P25,
	B100 = 4,
	}

}
