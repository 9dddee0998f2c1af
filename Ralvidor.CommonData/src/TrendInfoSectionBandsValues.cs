/*
 * Draws a row of numbers, one per entry of Values, in equal-width cells across the part of Rect
 * that lies inside Area. Each number has at most one decimal in the current culture and is
 * followed by the unit name unless the units are None.
 */
using System.Drawing;
using System.Globalization;
using Ralvidor.Essentials;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// An info section showing one value a band, side by side, with their units.
    /// </summary>
    public class TrendInfoSectionBandsValues : TrendInfoSectionBase
    {
        public float[] Values = new float[0];
        public MeasureUnits Units = MeasureUnits.None;

        public void SetValues(float[] Values)
        {
            // A null array is stored as empty, so Draw's length check never meets null.
            this.Values = Values ?? new float[0];
        }

        public void SetMeasureUnits(MeasureUnits Units)
        {
            this.Units = Units;
        }

        public override void Draw(Graphics g, Rectangle Area, StringFormat Format)
        {
            // The empty check also keeps the width division below from dividing by zero.
            if (!Visible || Values.Length == 0)
                return;
            Rectangle r = Rectangle.Intersect(Rect, Area);
            // Integer division: a 100-pixel area with 3 values gives 33-pixel cells, leaving 1
            // pixel unused at the right.
            int w = r.Width / Values.Length;
            using (SolidBrush b = new SolidBrush(CurrentTextColor))
            {
                for (int i = 0; i < Values.Length; i++)
                {
                    // "0.#" drops a zero fraction, so 12.0 prints as 12 and 3.46 as 3.5.
                    string s = Values[i].ToString("0.#", CultureInfo.CurrentCulture);
                    if (Units != MeasureUnits.None)
                        s += " " + Units;
                    g.DrawString(s, Font, b, new Rectangle(r.Left + i * w, r.Top, w, r.Height), Format);
                }
            }
        }
    }
}
