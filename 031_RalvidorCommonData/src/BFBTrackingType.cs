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
    }
}
