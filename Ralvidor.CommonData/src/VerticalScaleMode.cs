namespace Ralvidor.CommonData
{
    /// <summary>
    /// How the vertical scale of a trend slot runs.
    /// </summary>
    public enum VerticalScaleMode
    {
        AutoMin = 0,
        CenteredZero = 1,
        Double = 2,
        FIXED = 3,
        Fixed = FIXED,
        FRECVENCY = 5,
        FRECVENCY_RELATIVE = 6,
        Gradient = 7,
        Line = 8,
        LOG = 9,
        Logarithmic = 10,
        LowHigh = 11,
        Norm = 12,
        Orig = 13,
        Regular = 14,
        Single = 15,
        VSM_NON_DECIMAL = 16,
    }
}
