using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// What a column title holds: the compact or full name, the description, the units in
    /// brackets, and whether these go on a new line. The column names are what the tables ask for.
    /// </summary>
    [Flags]
    public enum TitleFlags
    {
        None = 0,
        TITLE_COMPACT = 0x1,
        TITLE_FULL = 0x2,
        TITLE_FORMAT_DESCRIPTION = 0x4,
        TITLE_FORMAT_UNITS_WITH_BRACKETS = 0x8,
        TITLE_COMBINE_WITH_NEWLINE = 0x10,
        /// <summary>On one line (no TITLE_COMBINE_WITH_NEWLINE).</summary>
        PlainCaptions = 0x20,
        TypeNameColumn = TITLE_FULL,
        DescriptionColumn = TITLE_FORMAT_DESCRIPTION,
        MeasureUnitsColumn = TITLE_FORMAT_UNITS_WITH_BRACKETS,
    }
}
