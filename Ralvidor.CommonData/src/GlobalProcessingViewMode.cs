namespace Ralvidor.CommonData
{
    /// <summary>
    /// Main kind of view a processing window shows.
    /// </summary>
    public enum GlobalProcessingViewMode
    {
        Plot = 0,
        Scalp = 1,
        Table = 2,
        TemporalPeriod = 3,
        Ligature = 4,
        CONVENTIONAL_2D = 5,
        HYBRID_3D = 6,
        Charts_Average_4x4 = 7,
        QuickAnalysis = 8,
        // Other names of the modes above.
        Common = Plot,
        LineGraph = Plot,
        ChartImpedance = Plot,
        Topos = Scalp,
        MapAbsolute = Scalp,
        MapLigature = Ligature,
        TableOperational = Table,
    }
}
