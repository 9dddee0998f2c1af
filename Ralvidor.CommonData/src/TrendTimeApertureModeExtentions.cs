namespace Ralvidor.CommonData
{
    /// <summary>
    /// Groups of trend time aperture modes: a sweep shows a span of seconds on the page (0: the
    /// whole record), a factor mode a span that follows a scale (seconds a centimetre) over a
    /// virtual area.
    /// </summary>
    public static class TrendTimeApertureModeExtentions
    {
        public static bool IsSweep(this TrendTimeApertureMode Mode)
        {
            return Mode == TrendTimeApertureMode.DiscreteToPage;
        }

        public static bool IsFactor(this TrendTimeApertureMode Mode)
        {
            return Mode == TrendTimeApertureMode.Sweep || Mode == TrendTimeApertureMode.CmPerHour;
        }
    }
}
