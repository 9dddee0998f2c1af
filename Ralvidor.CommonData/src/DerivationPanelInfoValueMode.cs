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
        Noise = Noise50HzPkPkAmp | Noise60HzPkPkAmp | Noise50HzScale | Noise60HzScale,
        PulseOximetry = SaturationOrPulse,
        PulseOxymetry = SaturationOrPulse,
        // The derivation panel's value kinds: it reads the low 12 bits as one kind and the next 4
        // as flags. A kind that a toolbar button sets is that button's bit; the value word holds one
        // button at a time (Session.SwitchDerPanelInfoMode), so the bit reads as the kind.
        ImpedanceByAmpRaw = Impedance,
        DcRaw = DCsignal,
        DcSwed = Offset,
        AmpPerc = Scale,
        EnergyAmpl = UnipolarPkPkAmp,
        PowerN50 = Noise50HzPkPkAmp,
        PowerN60 = Noise60HzPkPkAmp,
        N50Perc = Noise50HzScale,
        N60Perc = Noise60HzScale,
        // Kinds no button sets: the impedance kind over the 50 Hz amplitude, and the amplitude
        // kinds as Voltage with one more bit, each apart from the one-bit kinds.
        ImpedanceByAmpN50Raw = ImpedanceByAmpRaw | PowerN50,
        ArawMax = Voltage | EnergyAmpl,
        AaveExpanded = Voltage | AmpPerc,
        AaveInline = Voltage | DcSwed,
        MaxAmpRawMaxDev = Voltage | FullDescription,
        // The panel's flag for the channel's own properties; the calibration setting's
        // MaxAmplitude shares the bit in its own field.
        ChannelProperties = MaxAmplitude,
        _value_wrdmask = 0xffff,
        REFERENTIAL = 1 << 16,
        BIPOLAR = 1 << 17,
        LOW_FREQUENCY_CURRENT = 1 << 18,
        DC_COMPENSATION = 1 << 19,
        HIGH_FREQUENCY_CURRENT = 1 << 20,
        DC_DISTRENBUTION = 1 << 21,
        PATIENT_EARTH_RESISTANCE = 1 << 22,
        // The session's complex mode passes on the modes it checks (GetComplexDerPanelInfoValueMode);
        // its availability test and its readers take these three as the toolbar's own kinds.
        SATURATION = SaturationOrPulse,
        PULSE = SaturationOrPulse,
        IMPEDANCE = Impedance,
        Power60 = 1 << 26,
        Power60and50 = 1 << 27,
        AvgAmplitudeSin = 1 << 28,
        AvgAmplitudeSquare = 1 << 29,
        Deviation = 1 << 30,
        _mode_wrdmask = 0x7fff0000,
    }
}
