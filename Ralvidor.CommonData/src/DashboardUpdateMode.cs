using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Parts of a dashboard that an update redraws or rebuilds; All and the other wide names hold every part.
    /// </summary>
    [Flags]
    public enum DashboardUpdateMode : ulong
    {
        Empty = 0,
        NONE = Empty,
        None = Empty,
        AdjustMaster = 1UL << 0,
        /// <summary>The bars' contents (a resize's update, with TextList and ObjectStates): their fillers drawn anew, as DynamicRefresh.</summary>
        [XmlIgnore]
        BarContent = DynamicRefresh,
        ButtonStates = 1UL << 3,
        Complete = 1UL << 4,
        Credit = 1UL << 5,
        CursorDataPlotArea = 1UL << 6,
        DEPARTS_STRETCHES = 1UL << 7,
        DerPanel_Lower = 1UL << 8,
        DynamicRefresh = 1UL << 9,
        External = 1UL << 10,
        ExternalFirst = 1UL << 11,
        ExternalLast = 1UL << 12,
        FillersBackground = 1UL << 13,
        /// <summary>The fillers' background repainted, their form completed: the fillers drawn anew.</summary>
        BackgroundRepaint = FillersBackground,
        FormComplete = FillersBackground,
        FilterByEpochs = 1UL << 14,
        FilterByHDAbilities = 1UL << 15,
        FilterByHypnodensityAbilities = 1UL << 16,
        FilterByiEEGAbilities = 1UL << 17,
        FilterByMarkers = 1UL << 18,
        FilterByMontageChannels = 1UL << 19,
        FilterByMontageDerivations = 1UL << 20,
        FilterByMontageSpectralabilities = 1UL << 21,
        FilterByOtherAbilities = 1UL << 22,
        FilterByVideo = 1UL << 23,
        Force = 1UL << 24,
        FullRedraw = 1UL << 26,
        Internal = 1UL << 27,
        /// <summary>The objects' states: the slots' insides, where buttons and sliders show them (declared here, where Mono prints the value as Slider still).</summary>
        [XmlIgnore]
        ObjectStates = Internal,
        InternalLast = 1UL << 28,
        Layout = 1UL << 29,
        MainFiller = 1UL << 30,
        MainProgramCaptionUpdate = 1UL << 31,
        MarksPlotArea = 1UL << 32,
        OccurrenceRelatedFullRedraw = 1UL << 34,
        PartialFull = 1UL << 35,
        Rebuild = 1UL << 36,
        /// <summary>The parts a trend slot's fillers draw: their background and the main filler.</summary>
        RedrawFillers = FillersBackground | MainFiller,
        ReinitialiseCurves = 1UL << 39,
        /// <summary>An aligner board (a processing window's scroll bar) drawn whole: its slots' outer parts, which take their insides along.</summary>
        RenderAligner = External,
        RenderMaster = 1UL << 41,
        RenderSuperMaster = 1UL << 42,
        /// <summary>The filler redraws a scroller's fillers take: full, occurrence related, their background and main filler.</summary>
        Scope = FullRedraw | OccurrenceRelatedFullRedraw | RedrawFillers,
        /// <summary>The board's scrollers redrawn at their bounds (the plot view moved): the board drawn whole, as the sliders stand in its slots.</summary>
        Scroller = External,
        SeekFirstClinicallyRelevant = 1UL << 45,
        /// <summary>A scroller's slider redrawn where its bounds put it: its inside, where the slider stands.</summary>
        Slider = Internal,
        SliderOnly = 1UL << 25,
        /// <summary>The text lists: the slots' outer parts, where the info sections and rulers write them.</summary>
        [XmlIgnore]
        TextList = External,
        TimeOffset = 1UL << 49,
        Unchanged = 1UL << 50,
        UpdateActiveTrend = 1UL << 51,
        All = (1UL << 52) - 1,
        ALL_10 = (1UL << 52) - 1,
        All_Update = (1UL << 52) - 1,
        AllChilds = (1UL << 52) - 1,
        AllPanels = (1UL << 52) - 1,
        ForcedAll = (1UL << 52) - 1,
        /// <summary>
        /// Every part of a slot redrawn but its dynamic contents: a scroller whose fillers are not
        /// to be refreshed copies back only its slider's strip (a scroller asks its children for
        /// DynamicRefresh where the mode is anything else).
        /// </summary>
        Full = ((1UL << 52) - 1) & ~DynamicRefresh,
        FullMask = (1UL << 52) - 1,
        RefreshAll = (1UL << 52) - 1,
        RegenerateEntirely = (1UL << 52) - 1,
        UpdateAll = (1UL << 52) - 1,
    }
}
