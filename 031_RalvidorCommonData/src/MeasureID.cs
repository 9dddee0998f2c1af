namespace Ralvidor.CommonData
{
    /// <summary>
    /// Identifies a measure a calculation can produce.
    /// </summary>
    public enum MeasureID
    {
        Empty = 0,
        Delta = 1,
        Theta = 2,
        Alpha = 3,
        Alpha1 = 4,
        Slow = 5,
        Beta = 6,
        Betta1 = 7,
        TotalPower = 8,
        DeltaRelative = 9,
        Duration = 10,
        ImpactsCount = 11,
        ImpactRate = 12,
        PSD10_1 = 13,
        K_indexRMS = 14,
        Coherence_Max = 15,
        Correlation_R = 16,
        Correlation_M_Max = 17,
        Coherence_M_FFT = 18,
        Coherence_R_FFT = 19,
        Spectrum_Log_Mean_low = 20,
        Spectrum_Log_Mean_middle = 21,
        Spectrum_Log_Mean_hight = 22,
        Spectrum_Log_Mean = 23,
        Spectrum_Log_Max = 24,
        Spectrum_Log_StdDev = 25,
        Spectrum_Log_Quantile = 26,
        Spectrum_Quantile = 27,
        Spectrum_RPower = 28,
        // The two amplitudes of an evoked potential wave the view picks between.
        AEPAmp1 = 29,
        AEPAmp2 = 30,
    }
}
