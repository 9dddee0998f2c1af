namespace Ralvidor.CommonData
{
    /// <summary>
    /// Layout inside a processing view.
    /// </summary>
    public enum GlobalSubViewMode
    {
        None = 0,
        Automatical = 1,
        Unified = 2,
        UnifiedPlots = 3,
        UnifiedMaps = 4,
        DiscretePlots = 5,
        DiscreteMaps = 6,
        Vertical = 7,
        Scalp = 8,
        Table = 9,
        Histogram = 10,
        Distribution = 11,
        MeasureMaps = 12,
        InstantMeasures = 13,
        Ligature = 14,
    }
}
