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
            return SubViewMode == GlobalSubViewMode.Unified || SubViewMode == GlobalSubViewMode.UnifiedPlots;
        }
    }
}
