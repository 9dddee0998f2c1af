/*
 * Flags for what a plot view's info panel shows, one bit per kind (bits 0 to 17), combined with
 * bitwise OR.
 */
using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Kinds of information a plot view's info panel shows.
    /// </summary>
    [Flags]
    public enum InfoPanelType : uint
    {
        None = 0,
        Amp = 1u << 0,
        AnalyticInfo = 1u << 1,
        COLLAPSEDINTERVAL = 1u << 2,
        ControlPolygons = 1u << 3,
        Derivations = 1u << 4,
        EventData = 1u << 5,
        FrameDuringView = 1u << 6,
        Jumping = 1u << 7,
        Marker = 1u << 8,
        MarkersObsolete = 1u << 9,
        Measure = 1u << 10,
        Mip = 1u << 11,
        SignalAverageRatio = 1u << 12,
        SignalOutRanges = 1u << 13,
        Spectrum = 1u << 14,
        StreamControl = 1u << 15,
        TrendListInfo = 1u << 16,
        Voltage = 1u << 17,
        /// <summary>
        /// ALL and All equal 0x3FFFF, setting every bit from Amp to Voltage; a kind added at bit 18
        /// falls outside them.
        /// </summary>
        ALL = (1u << 18) - 1,
        All = (1u << 18) - 1,
    }
}
