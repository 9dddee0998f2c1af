// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;
using System.Drawing;

namespace Elegant.Ui
{
    /// <summary>What an owner-drawn list box item is drawn with.</summary>
    public class ListBoxDrawItemEventArgs : EventArgs
    {
        private readonly bool selected;

        public ListBoxDrawItemEventArgs(Graphics graphics, Rectangle drawingBounds, object item, bool selected)
        {
            Graphics = graphics;
            DrawingBounds = drawingBounds;
            Item = item;
            this.selected = selected;
        }

        public Graphics Graphics { get; }
        public Rectangle DrawingBounds { get; }
        public object Item { get; }

        public void DrawItemStandardBackground()
        {
            Graphics.FillRectangle(selected ? SystemBrushes.Highlight : SystemBrushes.Window, DrawingBounds);
        }
    }
}
