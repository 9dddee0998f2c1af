namespace Ralvidor.CommonData
{
    /// <summary>
    /// Interval modes. Legal/Occurrence (and their Screen forms) are the bits of a tail's interval
    /// state telling that its start/stop is set; the other members name time lines and kinds.
    /// </summary>
    public enum IntervalMode
    {
        Expanded = 16,
        Collapsed = 17,
        Active = 18,
        Decoded = 19,
        Raw = 20,
        Recorded = 21,
        Exterior = 22,
        Occurrence = 1 << 1,
        Legal = 1 << 0,
        LegalScreen = 1 << 2,
        OccurrenceScreen = 1 << 3,
        CollapseDefinition = 23,
        Report = 24,
        Primary = 25,
        Artifacts = 26,
        Full = 27,
        COMMON_LIST_EVENTS_SIMPLIFIED_LONG_BASELINE = 28,
        // The record's own time line, as an interval's expanded offsets give it (the DICOM export's frame start).
        Original = Expanded,
        Complete = 30,
        Output = Expanded,
        Logical = 32,
        DiscardOriginal = 33,
        CleanData = 34,
        RawData = 35,
        Standard = 36,
        UTC = 37,
        Data = 38,
        Left = 39,
        None = 40,
        Processing = 41,
        ProcessingFound = 42,
        Calculation = 43,
    }
}
