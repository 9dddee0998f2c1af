namespace Ralvidor.CommonData
{
    /// <summary>
    /// Groups of sub-view modes.
    /// </summary>
    public static class GlobalSubViewModeExtentions
    {
        /// <summary>All channels drawn in one common plot.</summary>
        public static bool IsUnifiedPlots(this GlobalSubViewMode SubViewMode)
        {
            return SubViewMode == GlobalSubViewMode.UnifiedPlots;
        }

        /// <summary>Channels drawn as plots (curves), in one common plot or in one plot each, not as maps.</summary>
        public static bool IsCharts(this GlobalSubViewMode SubViewMode)
        {
            return SubViewMode.IsUnifiedPlots() || SubViewMode == GlobalSubViewMode.DiscretePlots || SubViewMode == GlobalSubViewMode.Vertical ||
                SubViewMode == GlobalSubViewMode.PlotsHystogammLine || SubViewMode == GlobalSubViewMode.PlotsFrequenceBandMap || SubViewMode == GlobalSubViewMode.PlotsOneLine;
        }
    }
}
