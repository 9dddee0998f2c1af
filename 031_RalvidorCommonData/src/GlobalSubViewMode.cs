namespace Ralvidor.CommonData
{
    /// <summary>
    /// Layout inside a processing view.
    /// </summary>
    public enum GlobalSubViewMode
    {
        None = 0,
        Automatical = 1,
        UnifiedPlots = 3,
        UnifiedMaps = 4,
        DiscretePlots = 5,
        DiscreteMaps = 6,
        Vertical = 7,
        Table = 9,
        Histogram = 10,
        Distribution = 11,
        MeasureMaps = 12,
        Ligature = 14,
        // The plot and map layouts below are single bits, so that they can be tested as a set.
        PlotsHystogammLine = 0x10,
        PlotsFrequenceBandMap = 0x20,
        PlotsOneLine = 0x40,
        Topo_Maps = 0x80,
        Topo_MapsPant = 0x100,
        Ligament_Pant = 0x200,
        Processing = 0x400,
        FFT = 0x800,
        Spectrum = 0x1000,
        LastUsed = 0x2000,
        NoPublish = 0x4000,
        /// <summary>Maps of how many sensors each value rests on.</summary>
        SensorCount = 0x8000,
        // Other names of the layouts above.
        Unknown = None,
        Hystogramm = Histogram,
        List = Table,
        Topo = Scalp,
        // Names the windows' view modes set, for the layouts that the settings' presets name.
        Scalp = DiscreteMaps,
        Unified = UnifiedPlots,
        InstantMeasures = MeasureMaps,
        Map = Topo_Maps,
    }
}
