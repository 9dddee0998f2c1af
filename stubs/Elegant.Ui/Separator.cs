// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>A separating line (vertical in a ribbon group, horizontal in menus), with its text when it has one.</summary>
    public class Separator : Control
    {
        public Separator()
        {
            SetStyle(ControlStyles.Selectable, false);
        }

        public SeparatorOrientation Orientation { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (Orientation == SeparatorOrientation.Vertical)
                e.Graphics.DrawLine(SystemPens.ControlDark, Width / 2, 0, Width / 2, Height);
            else
            {
                int y = Orientation == SeparatorOrientation.BottomBorder ? Height - 1 : Height / 2;
                e.Graphics.DrawLine(SystemPens.ControlDark, 0, y, Width, y);
                if (!string.IsNullOrEmpty(DisplayText) && Height > Font.Height)
                    using (Font bold = new Font(Font, FontStyle.Bold))
                        TextRenderer.DrawText(e.Graphics, DisplayText, bold, ClientRectangle, ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            }
            base.OnPaint(e);
        }
    }
}
