// Stand-in for a DockPanelSuite theme package (none is served): plain system colours, no images.
using WeifenLuo.WinFormsUI.Docking;

namespace DockPanelSuiteTheme
{
    /// <summary>The window an auto-hidden content slides out in.</summary>
    internal class PlainAutoHideWindow : DockPanel.AutoHideWindowControl
    {
        public PlainAutoHideWindow(DockPanel panel) : base(panel)
        {
        }
    }
}
