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
        Table = 9,
        /// <summary>The histogram palette's layout (its body sized from the window).</summary>
        Hystogramm = 10,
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
        List = Table,
        Topo = Scalp,
        // Names the windows' view modes (and the ribbon's chart layouts) set, for the layouts that
        // the plots and the settings' presets read: a plot of each lead laid out as the leads are,
        // the vertical line of plots, the bands' histograms.
        Distribution = DiscretePlots,
        Vertical = PlotsOneLine,
        Histogram = PlotsHystogammLine,
        Scalp = DiscreteMaps,
        Unified = UnifiedPlots,
        InstantMeasures = MeasureMaps,
        Map = Topo_Maps,
    }
}
