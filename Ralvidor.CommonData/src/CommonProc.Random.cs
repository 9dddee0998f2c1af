/*
 * Makes random colours from one shared generator, locked so that calls from several threads never
 * use it at once; the two short forms take the full 0 to 255 range for each channel.
 */
using System;
using System.Drawing;

namespace Ralvidor.CommonData
{
    public static partial class CommonProc
    {
        private static readonly Random ColorRandom = new Random();

        /// <summary>
        /// A random colour, each of red, green and blue in [Min, Max]; opaque unless RandomAlpha.
        /// </summary>
        public static Color GetRandomColor(int Min, int Max, bool RandomAlpha)
        {
            lock (ColorRandom)
            {
                // Next excludes its upper bound, hence Max + 1: Min 100 and Max 200 give 100 to
                // 200 inclusive, alpha too when random.
                int a = RandomAlpha ? ColorRandom.Next(Min, Max + 1) : 255;
                return Color.FromArgb(a, ColorRandom.Next(Min, Max + 1), ColorRandom.Next(Min, Max + 1), ColorRandom.Next(Min, Max + 1));
            }
        }

        public static Color GetRandomColor(bool RandomAlpha)
        {
            return GetRandomColor(0, 255, RandomAlpha);
        }

        public static Color GetRandomColor()
        {
            return GetRandomColor(0, 255, false);
        }
    }
}
