namespace Ralvidor.CommonData
{
    /// <summary>
    /// The display styles of labels under the names the exports test them by.
    /// </summary>
    public static class LabelDisplayStyle
    {
        /// <summary>A single mark: a vertical line at its time.</summary>
        public const OccurrenceDisplayStyle DISPLAY_SINGLE_SERIES_MARKER = OccurrenceDisplayStyle.VerticalLine;

        /// <summary>A mark with a length: drawn as an interval.</summary>
        public const OccurrenceDisplayStyle DISPLAY_SINGLE_SERIES_INTERVAL_MARKER = OccurrenceDisplayStyle.Interval;
    }
}
