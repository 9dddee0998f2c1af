// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>Two panels and a splitter between them that the mouse moves.</summary>
    public class SplitContainer : Control
    {
        private const int SplitterWidth = 4;
        private int splitterDistance = 50;
        private bool dragging;

        public SplitContainer()
        {
            Panel1 = new Panel();
            Panel2 = new Panel();
            Controls.Add(Panel1);
            Controls.Add(Panel2);
        }

        public Panel Panel1 { get; }
        public Panel Panel2 { get; }
        public int Panel1MinSize { get; set; } = 25;
        public int Panel2MinSize { get; set; } = 25;

        /// <summary>Horizontal puts the panels one above the other, Vertical side by side.</summary>
        public Orientation Orientation { get; set; } = Orientation.Vertical;

        public int SplitterDistance
        {
            get { return splitterDistance; }
            set { splitterDistance = value; PerformLayout(); }
        }

        private int Length
        {
            get { return Orientation == Orientation.Vertical ? Width : Height; }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            int d = Math.Max(0, Math.Min(splitterDistance, Length - SplitterWidth));
            if (Orientation == Orientation.Vertical)
            {
                Panel1.SetBounds(0, 0, d, Height);
                Panel2.SetBounds(d + SplitterWidth, 0, Math.Max(0, Width - d - SplitterWidth), Height);
            }
            else
            {
                Panel1.SetBounds(0, 0, Width, d);
                Panel2.SetBounds(0, d + SplitterWidth, Width, Math.Max(0, Height - d - SplitterWidth));
            }
            base.OnLayout(levent);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            dragging = e.Button == MouseButtons.Left;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Cursor = Orientation == Orientation.Vertical ? Cursors.VSplit : Cursors.HSplit;
            if (dragging)
            {
                int d = Orientation == Orientation.Vertical ? e.X : e.Y;
                SplitterDistance = Math.Max(Panel1MinSize, Math.Min(Length - Panel2MinSize - SplitterWidth, d));
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            dragging = false;
        }
    }
}
