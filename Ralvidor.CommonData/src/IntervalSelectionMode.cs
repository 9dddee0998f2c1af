namespace Ralvidor.CommonData
{
    /// <summary>
    /// What an interval tree's selection stands for: picked occurrences, all markers, the screen or
    /// the whole record.
    /// </summary>
    public enum IntervalSelectionMode
    {
        OccurrenceList = 0,
        Markers,
        Screen,
        WholeRecord
    }
}
