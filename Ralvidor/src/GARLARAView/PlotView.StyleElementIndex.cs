using Ralvidor.Parameters;

namespace Ralvidor.GARLARAView
{
	public partial class PlotView
	{
		/// <summary>
		/// Slots of PlotPar.Style.Element that printing switches off: the time grid, and the gain
		/// and zero lines drawn as the axes.
		/// </summary>
		public enum PlotStyleElementIndex
		{
			PLOT_GridLinesHorizontal = DataPlotElementType.TimeGrid,
			PLOT_AxisLinesLeft = DataPlotElementType.GainLines,
			PLOT_AxisLinesRight = DataPlotElementType.ZeroLines
		}
	}
}
