// Stand-in for a DockPanelSuite theme package (none is served): plain system colours, no images.
using WeifenLuo.WinFormsUI.Docking;

namespace DockPanelSuiteTheme
{
    /// <summary>The outline shown while a window is dragged: the plain theme draws none.</summary>
    internal class PlainDockOutline : DockOutlineBase
    {
        protected override void OnShow()
        {
        }

        protected override void OnClose()
        {
        }
    }
}
