namespace Ralvidor.CommonData
{
    /// <summary>
    /// Which curve of a biofeedback parameter a tracking line shows.
    /// </summary>
    public enum BFBTrackingType
    {
        RawValue = 0,
        Edge = 1,
        ProcessedValue = 2,
        ProcessedValueBorderLine = 3,
        InterpolationCurve = 4,
        CalibrationBound1 = 5,
        CalibrationBound2 = 6,
        Filtered = 7,
        TemporalFiltered = 8,
        Average = 9,
        Raw = RawValue,
        Processed = ProcessedValue,
        // Names the biofeedback trend gives its curves: the device's raw value (bin tag), its
        // smoothed forms, the marker word, the calibration bounds and the device's processed value.
        BFBT_BinTag = RawValue,
        BFBT_ScaleData = ProcessedValue,
        BFBT_ParamLow = CalibrationBound1,
        BFBT_ParamHigh = CalibrationBound2,
        BFBT_Stat = 10,
        BFBT_Hysteresis = 11,
        BFBT_Probe2 = 12,
        BFBT_Variance = 13,
    }
}
