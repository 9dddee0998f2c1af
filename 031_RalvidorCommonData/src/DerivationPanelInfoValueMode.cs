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
        Offset = 1 << 5,
        Scale = 1 << 6,
        UnipolarPkPkAmp = 1 << 7,
        Noise50HzPkPkAmp = 1 << 8,
        Noise60HzPkPkAmp = 1 << 9,
        Noise50HzScale = 1 << 10,
        Noise60HzScale = 1 << 11,
        FeedbackDC = 1 << 12,
        UsWin = 1 << 13,
        UuWin = 1 << 14,
        ChannelResistance = Impedance,
        // The kinds the calibration dialog offers; Auto leaves the choice to the device.
        Auto = None,
        MaxAmplitude = 1 << 15,
        // The kinds the derivation panel shows, read from the low 12 bits as one value: the DC
        // (mV), impedance (kOhm), noise and amplitude pk-pk, and the ratios to their norms.
        DcRaw = DC,
        ImpedanceByAmpRaw = Impedance,
        ImpedanceByAmpN50Raw = Impedance | Noise50HzPkPkAmp,
        N50Perc = Noise50HzPkPkAmp,
        N60Perc = Noise60HzPkPkAmp,
        AmpPerc = UnipolarPkPkAmp,
        PowerN50 = Noise50HzScale,
        PowerN60 = Noise60HzScale,
        EnergyAmpl = Scale,
        DcSwed = Offset,
        // Kinds only the panel's captions name: values of their own, not flags.
        ArawMax = 0x0FFB,
        AaveExpanded = 0x0FFC,
        AaveInline = 0x0FFD,
        MaxAmpRawMaxDev = 0x0FFE,
        // A flag-only mode (the top 4 bits of the value word): the channel's properties.
        ChannelProperties = 0xF000,
        Noise = Noise50HzPkPkAmp | Noise60HzPkPkAmp | Noise50HzScale | Noise60HzScale,
        PulseOximetry = SaturationOrPulse,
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
        Power60 = 1 << 26,
        Power60and50 = 1 << 27,
        AvgAmplitudeSin = 1 << 28,
        AvgAmplitudeSquare = 1 << 29,
        Deviation = 1 << 30,
        _mode_wrdmask = 0x7fff0000,
    }
}
