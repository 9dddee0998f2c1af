// Stand-in for a DockPanelSuite theme package (none is served): plain system colours, no images.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace DockPanelSuiteTheme
{
    /// <summary>The cross of five squares shown over a pane while a window is dragged: top, left, fill, right, bottom.</summary>
    internal class PlainPaneIndicator : Control, DockPanel.IPaneIndicator
    {
        /// <summary>
        /// Fixed 24-pixel squares make a 72 by 72 cross here, whereas DockPanelSuite's built-in
        /// themes size their pane indicator from its bitmaps.
        /// </summary>
        private const int Cell = 24;
        private DockStyle status;

        public PlainPaneIndicator()
        {
            Size = new Size(Cell * 3, Cell * 3);
            Region = new Region(DisplayingGraphicsPath);
        }

        public DockStyle Status
        {
            get { return status; }
            set { status = value; Invalidate(); }
        }

        public GraphicsPath DisplayingGraphicsPath
        {
            get
            {
                GraphicsPath path = new GraphicsPath();
                foreach (DockStyle s in new[] { DockStyle.Top, DockStyle.Left, DockStyle.Fill, DockStyle.Right, DockStyle.Bottom })
                    path.AddRectangle(CellOf(s));
                return path;
            }
        }

        private static Rectangle CellOf(DockStyle s)
        {
            switch (s)
            {
                case DockStyle.Top: return new Rectangle(Cell, 0, Cell, Cell);
                case DockStyle.Left: return new Rectangle(0, Cell, Cell, Cell);
                case DockStyle.Right: return new Rectangle(Cell * 2, Cell, Cell, Cell);
                case DockStyle.Bottom: return new Rectangle(Cell, Cell * 2, Cell, Cell);
                default: return new Rectangle(Cell, Cell, Cell, Cell);
            }
        }

        public DockStyle HitTest(Point pt)
        {
            if (!Visible)
                return DockStyle.None;
            Point p = PointToClient(pt);
            foreach (DockStyle s in new[] { DockStyle.Top, DockStyle.Left, DockStyle.Fill, DockStyle.Right, DockStyle.Bottom })
                if (CellOf(s).Contains(p))
                    return s;
            return DockStyle.None;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            foreach (DockStyle s in new[] { DockStyle.Top, DockStyle.Left, DockStyle.Fill, DockStyle.Right, DockStyle.Bottom })
                e.Graphics.FillRectangle(s == status ? SystemBrushes.Highlight : SystemBrushes.ControlDark, Rectangle.Inflate(CellOf(s), -1, -1));
        }
    }
}
