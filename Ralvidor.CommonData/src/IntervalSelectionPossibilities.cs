namespace Ralvidor.CommonData
{
    /// <summary>
    /// How much an interval tree lets the user pick: nothing, one interval, one segment, or several.
    /// </summary>
    public enum IntervalSelectionPossibilities
    {
        None = 0,
        SingleInterval,
        InOneSegment,
        Multiple
    }
}
