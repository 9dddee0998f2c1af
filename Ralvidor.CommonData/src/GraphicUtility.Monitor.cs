using System;
using System.Drawing;

namespace Ralvidor.CommonData
{
    public static partial class GraphicUtility
    {
        /// <summary>
        /// Dots per inch of a monitor whose pixel area is Bounds and whose diagonal is
        /// DiagonalInches long; 96 when no diagonal is given.
        /// </summary>
        public static double GetMonitorCorrectedXDPI(Rectangle Bounds, double DiagonalInches)
        {
            if (DiagonalInches <= 0)
                return 96d;
            return Math.Sqrt((double)Bounds.Width * Bounds.Width + (double)Bounds.Height * Bounds.Height) / DiagonalInches;
        }
    }
}
