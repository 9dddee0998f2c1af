using System.Drawing;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// One section of a trend slot's info area: laid out at Rect (its owner sets the place), Width
    /// wide and Height high; Break starts a new row after it.
    /// </summary>
    public abstract class TrendInfoSectionBase
    {
        public Rectangle Rect;
        public int Width = 60;
        public int Height = 16;
        public int XOffset;
        public bool Break;
        public bool Enabled = true;
        public bool Visible = true;
        public Font Font = SystemFonts.DefaultFont;
        public Color TextColor = SystemColors.ControlText;

        /// <summary>Shift right from the running position before this section is placed.</summary>
        public double GetXOffset()
        {
            return XOffset;
        }

        /// <summary>Draws the section inside Area, with Format for its texts.</summary>
        public abstract void Draw(Graphics g, Rectangle Area, StringFormat Format);

        /// <summary>Text colour: greyed when disabled.</summary>
        protected Color CurrentTextColor
        {
            get { return Enabled ? TextColor : SystemColors.GrayText; }
        }
    }
}
