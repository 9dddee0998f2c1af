/*
 * Holds a dashboard area rectangle with inclusive hit testing, plus four edge shifts that
 * SetShifts sets to one value and ResetShifts zeroes.
 */
using System.Drawing;

namespace Ralvidor.GARLARAView
{
    public class DashArea
    {
        public int LeftShift = 0;
        public int TopShift = 0;
        public int RightShift = 0;
        public int BottomShift = 0;

        public int Length = 0;
        public int Wideness = 0;
        public Rectangle Rect = new Rectangle();
        /// <summary>
        /// Edges are inclusive on all four sides, so a point at x equal to Rect.Right (X plus
        /// Width) counts as inside, unlike Rectangle.Contains.
        /// </summary>
        public static bool ContainsPoint(Rectangle Rect, int x, int y)
        {
            return x >= Rect.Left && x <= Rect.Right && y >= Rect.Top && y <= Rect.Bottom;
        }
        public bool Contains(int X, int Y)
        {
            return ContainsPoint(Rect, X, Y);
        }

        public void SetShifts(int Shift)
        {
            LeftShift = TopShift = RightShift = BottomShift = Shift;
        }

        public void ResetShifts()
        {
            SetShifts(0);
        }

        public override string ToString()
        {
            return Rect.ToString();
        }
    }
}
