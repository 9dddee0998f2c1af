// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>A text label with an optional image.</summary>
    public class Label : Control
    {
        public Label()
        {
            SetStyle(ControlStyles.Selectable, false);
            Size = new Size(100, 20);
        }

        public ContentAlignment TextAlignment { get; set; } = ContentAlignment.MiddleLeft;
        public ControlImageSet SmallImages { get; } = new ControlImageSet();
        public ControlImageSet LargeImages { get; } = new ControlImageSet();
        public Image DefaultSmallImage { get; set; }
        public int ImageToTextSpace { get; set; } = 3;

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle r = ClientRectangle;
            Image img = DefaultSmallImage ?? SmallImages.Normal ?? LargeImages.Normal;
            if (img != null)
            {
                e.Graphics.DrawImage(img, new Rectangle(0, (Height - img.Height) / 2, img.Width, img.Height));
                r = Rectangle.FromLTRB(img.Width + ImageToTextSpace, 0, Width, Height);
            }
            TextRenderer.DrawText(e.Graphics, DisplayText, Font, r, Enabled ? ForeColor : SystemColors.GrayText, TextFlags.Of(TextAlignment) | TextFormatFlags.WordBreak);
            base.OnPaint(e);
        }
    }
}
