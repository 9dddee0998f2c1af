namespace Ralvidor.CommonData
{
    /// <summary>
    /// Identifies a measure a calculation can produce.
    /// </summary>
    public enum MeasureID
    {
        Empty = 0,

        // The running counters and statistics of MeasureCore, at the values its comments give;
        // the high word groups them (1: sums and extremes, 2: squares, 4: frequency).
        Kolichestvo = 1,
        Poslednij = 2,
        Dissipaciya = 3,
        /// <summary>The sampling frequency the frequency measure divides by.</summary>
        Vychislennyj = 4,
        Schitano = 65537,
        Summa = 65538,
        Minimum = 65539,
        Maximum = 65540,
        Razmah = 65542,
        Srednee = 65543,
        SummaPloshadj = 131074,
        SummaKvadratov = 131075,
        StandartnoeOtklonenie = 131076,
        ChastotaPoNulju = 262145,
        ChastotaPoPilu = 262146,
        UsrednOtklonOdnofaz = 262147,
        ModulAmplitudy = 327700,

        // The measure window's names of the same counters: first and last value, their
        // difference, the extremes, range, mean, sum, sample count, mean frequency, deviation.
        COORD_LEFT = Kolichestvo,
        COORD_RIGHT = Poslednij,
        COORD_DIFF = Dissipaciya,
        F_MIN = Minimum,
        F_MAX = Maximum,
        F_AMP = Razmah,
        F_MEAN = Srednee,
        F_SUM = Summa,
        F_COUNT = Schitano,
        F_MEAN_FREQ = UsrednOtklonOdnofaz,
        F_STDDEV = StandartnoeOtklonenie,

        Delta = 5,
        Theta = 6,
        Alpha = 7,
        Alpha1 = 8,
        Slow = 9,
        Beta = 10,
        Betta1 = 11,
        TotalPower = 12,
        DeltaRelative = 13,
        Duration = 14,
        ImpactsCount = 15,
        ImpactRate = 16,
        PSD10_1 = 17,
        K_indexRMS = 18,
        Coherence_Max = 19,
        Correlation_R = 20,
        Correlation_M_Max = 21,
        Coherence_M_FFT = 22,
        Coherence_R_FFT = 23,
        Spectrum_Log_Mean_low = 24,
        Spectrum_Log_Mean_middle = 25,
        Spectrum_Log_Mean_hight = 26,
        Spectrum_Log_Mean = 27,
        Spectrum_Log_Max = 28,
        Spectrum_Log_StdDev = 29,
        Spectrum_Log_Quantile = 30,
        Spectrum_Quantile = 31,
        Spectrum_RPower = 32,
        // The two amplitudes of an evoked potential wave the view picks between.
        AEPAmp1 = 33,
        AEPAmp2 = 34,

        // Measures of a correlation function.
        MinimumValue = 35,
        MaximumValue = 36,
        CentralValue = 37,
        FirstMaximumPosition = 38,
        FirstMinimumPosition = 39,
        FirstMinimumValue = 40,
        FirstMaximumValue = 41,
        NearestExtremumPosition = 42,
        NearestExtremumAbsoluteValue = 43,
        StrongExtremumAbsoluteValue = 44,
        StrongExtremumPosition = 45,
        MaximumPositiveValueAmplitudeOfFirstComponent = 46,
        MinimumNegativeValueAmplitudeOfFirstComponent = 47,
        AmplitudeOfFirstSpontaneousOscillation = 48,
        SecondMaximumAmplitude = 49,

        // The quick measure rows: the values at the left and right markers (the first and last
        // samples between them), their difference, the extremes and range between them, and the
        // frequency (the panel's last row, which it fills as IntervalAmplitudeAbsOffset):
        // MeasureCore's counters.
        Left = Kolichestvo,
        Right = Poslednij,
        LeftRight = Dissipaciya,
        Min = Minimum,
        Max = Maximum,
        PeakToPeak = Razmah,
        F_WeightedMax = UsrednOtklonOdnofaz,
        IntervalBaseLine = Left,
        IntervalValue = Right,
        IntervalDelta = LeftRight,
        IntervalAmplitudeMin = Min,
        IntervalAmplitudeMax = Max,
        IntervalAmplitudeAbs = PeakToPeak,
        IntervalAmplitudeAbsOffset = F_WeightedMax,
    }
}
