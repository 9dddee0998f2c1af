using System.Linq;


using Ralvidor.CommonData;
using System.Xml.Serialization;

namespace Ralvidor.ObsaNor
{
    public enum DataReadMode
    {
        [XmlIgnore] Begin = DrawDetectDirection,
        /// <summary>
        /// The only mode that reads the data twice.
        /// </summary>
        DrawDetectDirection = 0, // two passes: recording modification detect + drawing
        DrawForwardDirection, // single pass: drawing from beginning to end
        DrawBackwardDirection, // single pass: drawing from end to beginning
        ProcessForwardDirection, // single pass: process from beginning to end
        Idle, // no reading
        // Names the plot view uses: a repaint from the start, a scroll forward or back, a read for processing.
        End = DrawForwardDirection,
        Reverse = DrawBackwardDirection,
        Filtered = ProcessForwardDirection
    }

    public enum CreateInputFlags
    {
        None,
        AllowedDisabledElectrodes,
        AllowedInvalidElectrodes,
        BasicVersion,
        // The import has checked the commutation and the referent itself.
        COMMUTATION_OK = 4,
        REFERENT_OK = 8,
    }

    public enum InteractiveFeature : uint
    {
        None,
        Data = 0x1, OverlayedData = 0x2,
        Labels = 0x100, Probes = 0x200, Artifacts = 0x400,
        Epoches = 0x800, Markers = 0x1000, FilterZone = 0x2000,
        Errors = 0x4000, ExtEvents = 0x8000, ArtSwitchers = 0x10000,
        MeasureLabels = 0x20000, Media = 0x40000, HRVPeaks = 0x80000,
        [XmlIgnore] SideScrolling = SideScroll,
        Spikes = 0x100000, SleepStages = 0x200000, AmpTracking = 0x400000,
        Info = 0x800000,
        SideScroll = 0x2000000,
        SynthesisFeatureObject = 0x1000000,

        /// <summary>
        /// What the user may do with the mouse and keys in a view. Moving the vertical lines (the
        /// markers) stands in all three sets a window gives, as Markers in the standard sets. Editing
        /// occurrences in a view shows the kinds the standard editable set names. The window's detecting
        /// set (the second) and editing set (the third) carry the kinds of the standard detectable and
        /// editable sets through ChannelSwitch and DerivationsEdit, so its marks are found under the mouse.
        /// </summary>
        ChannelScaleOffset = 0x4, ScaleGroupSwitch = 0x8, WhellVScaling = 0x10, WhellHScaling = 0x20,
        TimeProgramming = 0x40, Crosshair = 0x80, DeveloperTools = 0x4000000, ChannelSwitch = 0x8000000 | StandardDetectableSet,
        VertSeparatorMove = Markers, Impedances = 0x20000000, DerivationsEdit = 0x40000000 | StandardEditableSet,
        InputBreakOnSelection = 0x80000000,
        OccurrenceCreate = Labels, [XmlIgnore] OccurrenceEdit = StandardEditableSet, MarkersMove = Markers,
        MontageEdit = DerivationsEdit, ProgramModeOn = TimeProgramming, TimeScale = WhellHScaling,

        
        /// <summary>
        /// Preset masks made by OR-ing the single feature flags above.
        /// </summary>
        StandardVisibleSet = 0x27FBF03,
        StandardDetectableSet = 0x25B1F00,
        StandardEditableSet = 0x5A1F00,

        /// <summary>
        /// All sets every bit, including ones with no feature.
        /// </summary>
        All = 0xFFFFFFFF,
    }
}
