namespace Ralvidor.Parameters
{
	/// <summary>
	/// Values of DataPlotParameters.InputScrollMode during input: the trace wraps around a still view
	/// (0), or the view scrolls along with the input (1).
	/// </summary>
	public static class DataPlotInputScrollMode
	{
		public const int WaveTrace = 0;
		public const int Scroll = 1;
	}
}
