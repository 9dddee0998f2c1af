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
            // A label sizes to its text unless its designer sets AutoSize = false for a fixed size.
            AutoSize = true;
            SetAutoSizeMode(AutoSizeMode.GrowAndShrink);
        }

        public ContentAlignment TextAlignment { get; set; } = ContentAlignment.MiddleLeft;
        public ControlImageSet SmallImages { get; } = new ControlImageSet();
        public ControlImageSet LargeImages { get; } = new ControlImageSet();
        /// <summary>The image drawn before its text: the one set, else its designer's normal small image.</summary>
        public Image DefaultSmallImage { get { return defaultSmallImage ?? SmallImages.Normal; } set { defaultSmallImage = value; } }
        Image defaultSmallImage;
        public int ImageToTextSpace { get; set; } = 3;

        /// <summary>
        /// The size its text takes, wrapped at the width proposed (less its padding and its image,
        /// which stands before it), with its padding: what an auto-sized label grows to, and what the
        /// measure panels' message strip takes its height from.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            Image img = DefaultSmallImage ?? LargeImages.Normal;
            int imageWidth = img == null ? 0 : img.Width + ImageToTextSpace;
            int width = proposedSize.Width > imageWidth + Padding.Horizontal ? proposedSize.Width - imageWidth - Padding.Horizontal : int.MaxValue;
            Size text = TextRenderer.MeasureText(DisplayText, Font, new Size(width, int.MaxValue), TextFormatFlags.WordBreak);
            return new Size(text.Width + imageWidth + Padding.Horizontal, System.Math.Max(text.Height, img == null ? 0 : img.Height) + Padding.Vertical);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle r = Rectangle.FromLTRB(Padding.Left, Padding.Top, Width - Padding.Right, Height - Padding.Bottom);
            Image img = DefaultSmallImage ?? LargeImages.Normal;
            if (img != null)
            {
                e.Graphics.DrawImage(img, new Rectangle(r.Left, r.Top + (r.Height - img.Height) / 2, img.Width, img.Height));
                r = Rectangle.FromLTRB(r.Left + img.Width + ImageToTextSpace, r.Top, r.Right, r.Bottom);
            }
            // Drawn with no padding, in the width SizingAndSpacing measures a label's text.
            TextRenderer.DrawText(e.Graphics, DisplayText, Font, r, Enabled ? ForeColor : SystemColors.GrayText, TextFlags.Of(TextAlignment) | TextFormatFlags.WordBreak | TextFormatFlags.NoPadding);
            base.OnPaint(e);
        }
    }
}
