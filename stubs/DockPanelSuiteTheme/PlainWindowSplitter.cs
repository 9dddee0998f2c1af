// Stand-in for a DockPanelSuite theme package (none is served): plain system colours, no images.
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace DockPanelSuiteTheme
{
    /// <summary>The splitter beside a dock window, drawn as a plain bar.</summary>
    internal class PlainWindowSplitter : SplitterBase
    {
        public PlainWindowSplitter(ISplitterHost host)
        {
            Host = host;
        }

        protected ISplitterHost Host { get; }

        protected override int SplitterSize
        {
            get { return Host.IsDockWindow ? Host.DockPanel.Theme.Measures.SplitterSize : Host.DockPanel.Theme.Measures.AutoHideSplitterSize; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(SystemColors.Control);
        }
    }
}
