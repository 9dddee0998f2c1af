using System;

namespace Ralvidor.Win32API
{
    public static partial class Win32
    {
        /// <summary>
        /// a * b / c rounded to the nearest integer, with a 64-bit intermediate (kernel32's MulDiv,
        /// computed here); -1 when c is zero or the result does not fit.
        /// </summary>
        public static int MulDiv(int a, int b, int c)
        {
            if (c == 0) return -1;
            double result = Math.Round((double)((long)a * b) / c, MidpointRounding.AwayFromZero);
            return result > int.MaxValue || result < int.MinValue ? -1 : (int)result;
        }
    }
}
