namespace Ralvidor.CommonData
{
    /// <summary>
    /// How a trend board asks for its data.
    /// </summary>
    public enum TrendRequestMode
    {
        All = 0,
        Auto = 1,
        ComplexPresence = 2,
        GetCurrentValuePointed = 3,
        GetCurrentValueSelected = 4,
        GetPointed = 5,
        GetSelected = 6,
        KeyboardAlt = 7,
        KeyboardCtrl = 8,
        KeyboardShift = 9,
        Others = 10,
        Precise = 11,
        /// <summary>The trend menu's own slot: the one right-clicked.</summary>
        Single = GetPointed,
        TrendPresence = 13,
    }
}
