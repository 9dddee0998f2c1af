namespace Ralvidor.EEG9
{
	/// <summary>
	/// The value states the measurement window writes into NumericValue.State.
	/// </summary>
	public static class ColumnDataState
	{
		public const int DATA_READY = (int)ProcessingColumnDataState.Success;
	}
}
