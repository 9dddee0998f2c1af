using System;
using System.Xml.Serialization;

namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// CapMode uses bit 0 of the low byte and the montage flags use the high byte. They combine
    /// freely, so 0x0101 means CapMode plus MCS.
    /// </summary>
    [Flags]
    public enum SmartHeaderFlags : ushort
    {
        None = 0,

        /// <summary>Standard mode = 0| CapMode = 1</summary>
        CapMode = 0x0001,

        // names other parts use
        [XmlIgnore] DC = WinEEG_MCS,

        /// <summary>WinEEG Montage was MCS</summary>
        WinEEG_MCS = 0x0100,
        [XmlIgnore] Waveguard = WinEEG_Waveguard,

        /// <summary>WinEEG Montage was 10-10 (Waveguard in WinEEG or not)</summary>
        WinEEG_Waveguard = 0x0200,
        OneHundredTwoElectrodeMode = 4,
        VerifyImpedance = 8,
    }
}
