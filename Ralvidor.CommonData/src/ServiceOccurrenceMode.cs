namespace Ralvidor.CommonData
{
    public enum ServiceOccurrenceMode
    {
        None = 0,
        OccA = 1,
        OccB = 2,
        Source = 4,
        NotAService = None,
        NONE = None,
        Normal = None,
        // The session's possibilities and the label menu test "not a service mark" (a plain label) under these two names too.
        SERVICE_OCCURRENCE_MODE_UNKNOWN = None,
        Identity = None,
        ClusteredOutput = 8,
        ClusteredInput = 9,
        Multimedia = 10,
        Cursor = 11,
        Interval = 12,
        Measure = 13,
        Selection = 14,
        Undefined = 15,
        EMG = 16,
        EOG = 17,
        // The comb measure: the plot view places it from the comb measure's template and draws it as
        // a comb.
        Comb = Measure,
        Ticks = 19,
        TrendInhibition = 20,
    }
}
