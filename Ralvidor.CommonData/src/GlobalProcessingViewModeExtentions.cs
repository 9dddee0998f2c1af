/*
 * The three tests are exclusive, and the alias names share the values they name, so LineGraph
 * counts as charts. CONVENTIONAL_2D, HYBRID_3D, Charts_Average_4x4 and QuickAnalysis fall in no
 * family.
 */
namespace Ralvidor.CommonData
{
    /// <summary>
    /// Which family of appearance settings a view mode uses.
    /// </summary>
    public static class GlobalProcessingViewModeExtentions
    {
        public static bool IsCharts(this GlobalProcessingViewMode ViewMode)
        {
            return ViewMode == GlobalProcessingViewMode.Plot;
        }

        public static bool IsTopos(this GlobalProcessingViewMode ViewMode)
        {
            return ViewMode == GlobalProcessingViewMode.Scalp || ViewMode == GlobalProcessingViewMode.TemporalPeriod || ViewMode == GlobalProcessingViewMode.Ligature;
        }

        public static bool IsTables(this GlobalProcessingViewMode ViewMode)
        {
            return ViewMode == GlobalProcessingViewMode.Table;
        }
    }
}
