namespace Ralvidor.EEG9
{
	/// <summary>
	/// Bits of a column's or band's enabled state that a histogram tests: drawn against the left scale.
	/// </summary>
	public enum ScaleEnabledState
	{
		None = 0,
		EnabledLeftScale = 0x1
	}
}
