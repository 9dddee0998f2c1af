// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>What an owner-drawn gallery item is drawn with: the graphics, its bounds, the item, the text font and colour.</summary>
    public class GalleryDrawItemEventArgs : EventArgs
    {
        private readonly bool selected, hovered;

        public GalleryDrawItemEventArgs(Graphics graphics, Rectangle bounds, object item, bool selected, bool hovered, Font textFont, Color textColor)
        {
            Graphics = graphics;
            Bounds = bounds;
            // A fixed 2-pixel inset on each side; the gallery's ItemContentPadding plays no part
            // in this stub.
            ContentBounds = Rectangle.Inflate(bounds, -2, -2);
            Item = item;
            this.selected = selected;
            this.hovered = hovered;
            TextFont = textFont;
            TextColor = selected ? SystemColors.HighlightText : textColor;
        }

        public Graphics Graphics { get; }
        public Rectangle Bounds { get; }
        public Rectangle ContentBounds { get; }
        public object Item { get; }
        public Font TextFont { get; }
        public Color TextColor { get; }

        /// <summary>Fills the item's background as selected, hovered or plain.</summary>
        public void PaintStandardBackground()
        {
            PaintStandardBackground(Graphics);
        }

        /// <summary>Fills the item's background on the given graphics.</summary>
        public void PaintStandardBackground(Graphics graphics)
        {
            if (selected)
                graphics.FillRectangle(SystemBrushes.Highlight, Bounds);
            else if (hovered)
                graphics.FillRectangle(SystemBrushes.ControlLight, Bounds);
        }

        internal void PaintStandardContent(Image image, string text)
        {
            Rectangle r = ContentBounds;
            if (image != null)
            {
                int h = Math.Min(image.Height, r.Height);
                int w = image.Height > 0 ? image.Width * h / image.Height : 0;
                int x = string.IsNullOrEmpty(text) ? r.X + (r.Width - w) / 2 : r.X;
                Graphics.DrawImage(image, new Rectangle(x, r.Y + (r.Height - h) / 2, w, h));
                r = Rectangle.FromLTRB(x + w + 3, r.Top, r.Right, r.Bottom);
            }
            TextRenderer.DrawText(Graphics, text, TextFont, r, TextColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }
}
