// Stand-in for a DockPanelSuite theme package (none is served): plain system colours, no images.
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace DockPanelSuiteTheme
{
    /// <summary>The strip of auto-hidden windows: the plain theme shows no tabs on it, and hides it while no window is
    /// auto-hidden, as it lies over the whole panel (Mono does not clip it to its region).</summary>
    internal class PlainAutoHideStrip : AutoHideStripBase
    {
        public PlainAutoHideStrip(DockPanel panel) : base(panel)
        {
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            bool any = PanesTop.Count + PanesBottom.Count + PanesLeft.Count + PanesRight.Count > 0;
            if (Visible != any)
                Visible = any;
        }

        protected override int MeasureHeight()
        {
            return Font.Height + 6;
        }

        protected override IDockContent HitTest(Point point)
        {
            return null;
        }

        protected override Rectangle GetTabBounds(Tab tab)
        {
            return Rectangle.Empty;
        }
    }
}
