namespace Ralvidor.CommonData
{
    /// <summary>
    /// Colour helpers for ARGB values.
    /// </summary>
    public static partial class GraphicUtility
    {
        public const uint COLOR_BLACK = 0xFF000000;

        /// <summary>
        /// Pixels a microvolt at a gain of GainFactor microvolts a millimetre, for a screen of DpiY
        /// dots an inch.
        /// </summary>
        public static double GetYStretch(double DpiY, double GainFactor)
        {
            return DpiY / 25.4 / GainFactor;
        }

        /// <summary>
        /// Color1 with Percent (0..100) of Color2 blended in, channel by channel. Without
        /// BlendAlpha the result keeps Color1's alpha.
        /// </summary>
        public static uint GetDissolveColor(uint Color1, uint Color2, int Percent, bool BlendAlpha = true)
        {
            uint result = 0;
            for (int shift = 0; shift < 32; shift += 8)
            {
                int a = (int)((Color1 >> shift) & 0xFF);
                int b = (int)((Color2 >> shift) & 0xFF);
                int c = (shift == 24 && !BlendAlpha) ? a : a + (b - a) * Percent / 100;
                result |= (uint)c << shift;
            }
            return result;
        }

        /// <summary>Color with convertion_intensity percent of white blended in (lighter).</summary>
        public static uint GetDissolveColor(uint Color, int convertion_intensity, bool Alpha)
        {
            return GetDissolveColor(Color, 0xFFFFFFFF, convertion_intensity, Alpha);
        }
    }
}
