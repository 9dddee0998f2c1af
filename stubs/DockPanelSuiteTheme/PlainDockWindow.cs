// Stand-in for a DockPanelSuite theme package (none is served): plain system colours, no images.
using WeifenLuo.WinFormsUI.Docking;

namespace DockPanelSuiteTheme
{
    /// <summary>The window of one dock side (or the document area).</summary>
    internal class PlainDockWindow : DockWindow
    {
        public PlainDockWindow(DockPanel dockPanel, DockState dockState) : base(dockPanel, dockState)
        {
        }
    }
}
