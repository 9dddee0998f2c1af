/*
 * Defines bit-flag status codes for instant-measure calculations and the commands for the
 * instant-measures work. The low byte holds global errors and the next byte holds marker problems.
 * Channel, filter, map, spectrum and real-time bits follow above them. Masks select each group,
 * and aliases give other names.
 */
using System.Runtime;

using Ralvidor.Parameters;
using System.Xml.Serialization;

namespace Ralvidor.EEG9.Managers {
    public enum InstantMeasureState : uint {
        [XmlIgnore] NoError = OK,
        [XmlIgnore] Success = OK,
        OK = 0x00000000,
        NoSession = 0x00000001,
        NoData = 0x00000002,
        CalculateError = 0x00000004,
        NoInputFix = 0x00000008,
        NoDataSource = 0x00000010,
        NoValidMode = 0x00000020,
        NoValidChannels = 0x00000040,
        Restricted = 0x00000080,
        NoLeftMarker = 0x00000100,
        NoRightMarker = 0x00000200,
        MarkersSwallowed = 0x00000400,
        NoBothMarkers = NoLeftMarker | NoRightMarker,
        MarkersCoincide = 0x00000800,
        /// <summary>
        /// Covers bits 0x100 through 0x800, so it equals 0x0F00 and tests for any marker-presence
        /// fault.
        /// </summary>
        MarkersPresentMask = NoLeftMarker | NoRightMarker | MarkersSwallowed | MarkersCoincide,
        NoLeftMarkerAccessible = 0x00001000,
        NoRightMarkerAccessible = 0x00002000,
        NoBothMarkerAccessible = NoLeftMarkerAccessible | NoRightMarkerAccessible,
        /// <summary>
        /// Already contains NoBothMarkerAccessible, so it equals 0xF000.
        /// </summary>
        MarkersAccessibleMask = NoBothMarkerAccessible | 0x0000F000,
        /// <summary>
        /// Combines to 0xFF00, the whole second byte of marker flags.
        /// </summary>
        IntervalMask = MarkersPresentMask | MarkersAccessibleMask | 0x0000FF00,
        ChannelIndex_Absent = 0x00010000,
        Channel_Absent = 0x00020000,
        ChannelValid_Absent = 0x00040000,
        /// <summary>
        /// Equals MapNotEnough, which is a map bit and not a channel bit, despite its place here.
        /// </summary>
        [XmlIgnore] NotEnoughElectrodesAvailable = MapNotEnough,
        ChannelMask = 0x000F0000,
        Refiltered = 0x00100000,
        MapCalcError = 0x01000000,
        MapParamError = 0x02000000,
        MapNotEnough = 0x04000000,
        MapElectrodesTight = 0x08000000,
        MapElectrodesCoincide = 0x10000000,
        /// <summary>
        /// The five map bits combine to 0x1F000000.
        /// </summary>
        MapMask = MapCalcError | MapParamError | MapNotEnough | MapElectrodesTight | MapElectrodesCoincide,
        SpectrumIntervalShort = 0x20000000,
        BufferCorrupted = NoData,
        GlobalMask = 0x000000FF,
        /// <summary>
        /// All bits are set, so it matches every mask.
        /// </summary>
        Unknown = 0xFFFFFFFF,
        // Names the managers and windows use for the states above.
        BufferProcessingError = CalculateError,
        /// <summary>
        /// Lies inside ChannelMask at 0x00080000.
        /// </summary>
        ChannelWrong_MarkToMeh = 0x00080000,
        LeftRightExcessMask = MarkersSwallowed | MarkersCoincide,
        CalculatedMapError = MapCalcError,
        PaletteMapError = MapParamError,
        AdjacentElectrodesSwap = MapElectrodesTight,
        CoincideElectrodes = MapElectrodesCoincide,
        IntervalTooShort = SpectrumIntervalShort,
        SignalFilterOn = Refiltered,
        CalcIsRealTime = 0x40000000
    }

    public enum InstantMeasuresCommand {
        Reset,
        UpdateValues,
        // Nothing to do; stop the work queued in the background.
        None,
        StopBackgroundWork
    }
}
