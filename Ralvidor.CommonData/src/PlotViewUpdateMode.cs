using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Parts of a plot view that an update recalculates or redraws; Everything and UpdateAll hold every part, All every part but the cycle's reset.
    /// </summary>
    [Flags]
    public enum PlotViewUpdateMode : ulong
    {
        NONE = 0,
        None = NONE,
        All_TopologyUpdate = 1UL << 0,
        CoordinatesChanged = 1UL << 2,
        CycleReset = 1UL << 3,
        DEFERRED_INDIRECTS = 1UL << 4,
        Display = 1UL << 5,
        DoDraw = 1UL << 6,
        FastPaint = 1UL << 7,
        FONTS_COLORS = 1UL << 8,
        LAYERS = 1UL << 9,
        LAYOUT = 1UL << 10,
        LeadScales = 1UL << 11,
        Minmax = 1UL << 12,
        NoDraw = 1UL << 13,
        PIXEL_MATRIX_LINK = 1UL << 14,
        PlotDataUpdate = 1UL << 15,
        PvupActsSpectr = 1UL << 16,
        PvupArchivesSpectr = 1UL << 17,
        PvupChannelDataV1 = 1UL << 18,
        PvupChannelDataV2 = 1UL << 19,
        PvupChannelScalesLeft = 1UL << 20,
        PvupEpoches = 1UL << 21,
        PvupEpochesSpectr = 1UL << 22,
        PvupResults = 1UL << 24,
        PvupRhythmsSpectr = 1UL << 25,
        Reassemble = 1UL << 26,
        ReassembleOffsets = 1UL << 27,
        Recreate = 1UL << 28,
        Redraw = 1UL << 29,
        RefreshAllTrendChannels = 1UL << 30,
        SetDerivationList = 1UL << 31,
        SourcesUpdate = 1UL << 32,
        SubviewAppearance = 1UL << 33,
        SubviewFlags = 1UL << 34,
        Switch = 1UL << 35,
        Telescope = 1UL << 36,
        Trend = 1UL << 37,
        UpdateBackground = 1UL << 39,
        UpdateScaleMarkers = 1UL << 42,
        UpdateTextPositionRight = 1UL << 43,
        VirtualBounds = 1UL << 44,
        ZoomBounds = 1UL << 45,
        // All leaves the view where it stands (the media's step and marker set the view, then update All);
        // Everything and UpdateAll reset its cycle at the view's tick too.
        All = ((1UL << 46) - 1) & ~CycleReset,
        Everything = (1UL << 46) - 1,
        UpdateAll = (1UL << 46) - 1,
        // The masks the window's update tests: the parts that rebuild the layout, and those that draw the plot.
        AssembleMask = Reassemble | ReassembleOffsets | Recreate,
        // The marks changed (one added, edited or removed), or their sprites went with the frame
        // renderer of an export: their sprites are assembled anew.
        UpdateOccurInUpdate = Reassemble,
        PvupMarkers = Reassemble,
        // The montage changed: the layout, its offsets and the marks' sprites are assembled anew.
        UpdateMontage = Recreate | ReassembleOffsets | Reassemble,
        TypicalMask = All & ~NoDraw,
    }
}
