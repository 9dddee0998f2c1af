using System;

namespace Ralvidor.Converters.EDF
{
    /// <summary>
    /// Kind of an EDF channel, found from its label and transducer type.
    /// </summary>
    [Flags]
    public enum EDFChannelType
    {
        Unknown = 0,
        EEG_Signals = 0x01,
        EMG_Signals = 0x02,
        EOG_Signals = 0x04,
        Resp_Signals = 0x08,
        Poly_Signals = 0x10,
        Signal = EEG_Signals | EMG_Signals | EOG_Signals | Resp_Signals | Poly_Signals,
        Events_ = 0x100,
        RalvidorEvents = 0x200,
        Annotations = 0x400,
        /// <summary>Event channels, which carry samples; EDF+ annotations are text of their own (no data source).</summary>
        Events = Events_ | RalvidorEvents,
    }
}
