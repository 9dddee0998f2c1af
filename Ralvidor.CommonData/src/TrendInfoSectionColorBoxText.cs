using System.Drawing;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// An info section showing a colour box before its text; Title names it in the status line.
    /// </summary>
    public class TrendInfoSectionColorBoxText : TrendInfoSectionText
    {
        public string Title = string.Empty;
        public Color BoxColor = Color.Empty;

        /// <summary>True when the visibility changed.</summary>
        public bool SetVisible(bool Visible)
        {
            if (Visible == this.Visible)
                return false;
            this.Visible = Visible;
            return true;
        }

        /// <summary>True when the box colour changed.</summary>
        public bool SetBoxColor(Color BoxColor)
        {
            if (BoxColor == this.BoxColor)
                return false;
            this.BoxColor = BoxColor;
            return true;
        }

        public override void Draw(Graphics g, Rectangle Area, StringFormat Format)
        {
            if (!Visible)
                return;
            Rectangle r = Rectangle.Intersect(Rect, Area);
            int box = System.Math.Min(r.Height, 12);
            using (SolidBrush b = new SolidBrush(BoxColor))
                g.FillRectangle(b, r.Left, r.Top + (r.Height - box) / 2, box, box);
            using (SolidBrush b = new SolidBrush(AlarmedTextColor))
                g.DrawString(Text, Font, b, new Rectangle(r.Left + box + 2, r.Top, r.Width - box - 2, r.Height), Format);
        }
    }
}
