namespace Ralvidor.EEG9
{
	/// <summary>
	/// Values of a map electrode (TopoElectrode).
	/// </summary>
	public static class TopoElectrodeData
	{
		/// <summary>TopoElectrode.State: EMPTY takes no part in the map (no value).</summary>
		public static class State
		{
			public const int EMPTY = -1;
		}
	}
}
