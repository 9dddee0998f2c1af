// Stand-in for a DockPanelSuite theme package (none is served): plain system colours, no images.
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace DockPanelSuiteTheme
{
    /// <summary>The square shown at a panel edge while a window is dragged; the mouse over it docks to that edge.</summary>
    internal class PlainPanelIndicator : Control, DockPanel.IPanelIndicator
    {
        private readonly DockStyle dockStyle;
        private DockStyle status;

        public PlainPanelIndicator(DockStyle dockStyle)
        {
            this.dockStyle = dockStyle;
            Size = new Size(24, 24);
        }

        public DockStyle Status
        {
            get { return status; }
            set { status = value; Invalidate(); }
        }

        public DockStyle HitTest(Point pt)
        {
            return Visible && ClientRectangle.Contains(PointToClient(pt)) ? dockStyle : DockStyle.None;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.FillRectangle(status == dockStyle ? SystemBrushes.Highlight : SystemBrushes.ControlDark, ClientRectangle);
        }
    }
}
