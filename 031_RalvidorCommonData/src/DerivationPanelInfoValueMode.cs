namespace Ralvidor.CommonData
{
    /// <summary>
    /// What the derivation panel shows beside each lead: one value kind from the value word (low
    /// 16 bits) and the lead modes it applies to from the mode word (high bits).
    /// </summary>
    [System.Flags]
    public enum DerivationPanelInfoValueMode
    {
        None = 0,
        NONE = None,
        Impedance = 1 << 0,
        Voltage = 1 << 1,
        DCsignal = 1 << 2,
        SaturationOrPulse = 1 << 3,
        FullDescription = 1 << 4,
        DC = DCsignal,
        IMP = Impedance,
        PulseOxymetry = SaturationOrPulse,
        _value_wrdmask = 0xffff,
        REFERENTIAL = 1 << 16,
        BIPOLAR = 1 << 17,
        LOW_FREQUENCY_CURRENT = 1 << 18,
        DC_COMPENSATION = 1 << 19,
        HIGH_FREQUENCY_CURRENT = 1 << 20,
        DC_DISTRENBUTION = 1 << 21,
        PATIENT_EARTH_RESISTANCE = 1 << 22,
        SATURATION = 1 << 23,
        PULSE = 1 << 24,
        IMPEDANCE = 1 << 25,
        _mode_wrdmask = 0x7fff0000,
    }
}
