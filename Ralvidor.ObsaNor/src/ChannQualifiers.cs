using System.Xml.Serialization;

namespace Ralvidor.ObsaNor
{
    public enum LinkedContentType : short
    {
        None = 0x0,
        BodyPos = 0x1,
        PolseOxy = 0x2,
        BiofeedbackControl = 0x10,
        Measures = 0x100,
        [XmlIgnore] FFT = Spectrum,
        Spectrum = 0x200,
        Topos = 0x400,
        CommonMeasures = Measures,
        Mapping = Topos,
    }

    public enum InfoValuesScope : int
    {
        Nothing     = 0x00,
        DC          = 0x01,
        Impedance   = 0x02,
        DispMsrValues = 0x04,
        ImpedanceAvailability = 0x08,
        [XmlIgnore] ElectrodesType = ElectrodeType,
        BodyPos     = 0x10,
        Pulse       = 0x20,
        Saturation  = 0x40, 
        BioFeedback = 0x80,
        ElectrodeType = 0x100,
        // What the plot view refreshes beside the channel values.
        ControlPolygons = 0x200,
        InfoPanel_ViewSignalAverage = 0x400,
        InfoPanel_ViewRange = 0x800,
        InfoPanel_ViewSignalRange = 0x1000,
        Credit = 0x2000,
        ActiveSelectors = 0x4000,
        FrameDuringView = 0x8000,
        EventMarginalVolume = 0x10000,
        EventMarginalCount = 0x20000,
        EventInstantVolume = 0x40000,
        // What the input line changed (Session.Parameters.InfoValuesAssemblyLineChange).
        Base = 0x80000,
        Noise = 0x100000,
        ImpedanceRestrictions = 0x200000,
        BodyPosition = BodyPos,
    }

    public enum InfoValueDisplayMode : uint
    {
        None = 0,
        /// <summary>
        /// The top byte is the mode; for Levels the low bits pick the level, 1 to 6.
        /// </summary>
        Undetermined    = 0xFF000000,
        FixedColor      = 0x01000000,
        /// <summary>The channel shows no info value.</summary>
        Hidden          = 0x02000000,
        Levels          = 0x04000000,
        LevelsLowest    = 0x04000001,
        LevelsLower     = 0x04000002,
        LevelsNormal    = 0x04000003,
        LevelsHigher    = 0x04000004,
        LevelsHighest   = 0x04000005,
        LevelsCritical 	= 0x04000006,
        Default         = None
    }

    public enum ChannelInfoValueState : byte
    {
        Unknown = 0x00,
        Reset = 0x01,
        // SetValue's answer when the value really changed.
        [XmlIgnore] TrueChanged = Modified,
        Modified = 0x02,
        Unchanged = 0x10,
        Invalid = 0x20,
        OK      = 0x80,
        /// <summary>
        /// PendingFlags covers the low four bits (Reset, Modified); the higher bits are end states.
        /// </summary>
        PendingFlags = 0x0F,
    }

    public enum ChannelInfoValueType : byte
    {
        None = 0,
        InputMode = 0x01, BrowseMode = 0x02,
        // The impedance of a panel channel, shown in both modes.
        [XmlIgnore] Impedance = BothModes,
        BothModes = InputMode | BrowseMode,
        /// <summary>
        /// PrimaryValue is 0, so it cannot be tested by itself; check that the SecondaryValue bit
        /// is clear instead.
        /// </summary>
        PrimaryValue = 0x00, SecondaryValue = 0x20, InputModeSecondary = InputMode | SecondaryValue, BrowseModeSecondary = BrowseMode | SecondaryValue,
        AnyMode = BothModes | SecondaryValue,
        // Values the input line sets: a sensor's own value, and the impedance of the hardware referent.
        Sensor = InputMode,
        HardwareImpedance = 0x40,
        // The second impedance of a bipolar branch (its other electrode), OR-ed onto the mode.
        GetOppsiteImpedanceValue = SecondaryValue
    }
}
