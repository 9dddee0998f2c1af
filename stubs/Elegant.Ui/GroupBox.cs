// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>A framed container with its caption on the frame.</summary>
    public class GroupBox : Panel
    {
        public override Rectangle DisplayRectangle
        {
            get { Rectangle r = ClientRectangle; return Rectangle.FromLTRB(r.Left + 3, r.Top + Font.Height + 2, r.Right - 3, r.Bottom - 3); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            int y = Font.Height / 2;
            e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, y, Width - 1, Height - y - 1);
            Size s = TextRenderer.MeasureText(DisplayText ?? "", Font);
            using (SolidBrush back = new SolidBrush(BackColor))
                e.Graphics.FillRectangle(back, 6, 0, s.Width, s.Height);
            TextRenderer.DrawText(e.Graphics, DisplayText, Font, new Point(6, 0), ForeColor);
        }
    }
}
