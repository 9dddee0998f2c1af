namespace Ralvidor.CommonData
{
    /// <summary>
    /// Groups of trend time aperture modes: a sweep shows a fixed span of seconds, a factor
    /// mode a span that follows a scale (centimetres per hour) over a virtual area.
    /// </summary>
    public static class TrendTimeApertureModeExtentions
    {
        public static bool IsSweep(this TrendTimeApertureMode Mode)
        {
            return Mode == TrendTimeApertureMode.Sweep;
        }

        public static bool IsFactor(this TrendTimeApertureMode Mode)
        {
            return Mode == TrendTimeApertureMode.CmPerHour;
        }
    }
}
