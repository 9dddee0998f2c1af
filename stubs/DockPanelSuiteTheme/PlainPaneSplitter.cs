// Stand-in for a DockPanelSuite theme package (none is served): plain system colours, no images.
using WeifenLuo.WinFormsUI.Docking;

namespace DockPanelSuiteTheme
{
    /// <summary>The splitter between two panes.</summary>
    internal class PlainPaneSplitter : DockPane.SplitterControlBase
    {
        public PlainPaneSplitter(DockPane pane) : base(pane)
        {
        }
    }
}
