namespace Ralvidor.EEG9
{
	/// <summary>
	/// State of one value of a processing column (NumericValue.State): 1 when it was calculated.
	/// </summary>
	public enum ProcessingColumnDataState
	{
		None = 0,
		Success = 1
	}
}
