// Stand-in for a DockPanelSuite theme package (none is served): plain system colours, no images.
using WeifenLuo.WinFormsUI.Docking;

namespace DockPanelSuiteTheme
{
    /// <summary>Makes the plain theme's parts.</summary>
    internal class PlainFactory : DockPanelExtender.IDockPaneStripFactory, DockPanelExtender.IDockPaneCaptionFactory,
        DockPanelExtender.IAutoHideStripFactory, DockPanelExtender.IAutoHideWindowFactory, DockPanelExtender.IDockWindowFactory,
        DockPanelExtender.IDockPaneSplitterControlFactory, DockPanelExtender.IWindowSplitterControlFactory, DockPanelExtender.IDockOutlineFactory,
        DockPanelExtender.IPaneIndicatorFactory, DockPanelExtender.IPanelIndicatorFactory, DockPanelExtender.IDockIndicatorFactory
    {
        public DockPaneStripBase CreateDockPaneStrip(DockPane pane) { return new PlainDockPaneStrip(pane); }
        public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane) { return new PlainDockPaneCaption(pane); }
        public AutoHideStripBase CreateAutoHideStrip(DockPanel panel) { return new PlainAutoHideStrip(panel); }
        public DockPanel.AutoHideWindowControl CreateAutoHideWindow(DockPanel panel) { return new PlainAutoHideWindow(panel); }
        public DockWindow CreateDockWindow(DockPanel dockPanel, DockState dockState) { return new PlainDockWindow(dockPanel, dockState); }
        public DockPane.SplitterControlBase CreateSplitterControl(DockPane pane) { return new PlainPaneSplitter(pane); }
        public SplitterBase CreateSplitterControl(ISplitterHost host) { return new PlainWindowSplitter(host); }
        public DockOutlineBase CreateDockOutline() { return new PlainDockOutline(); }
        public DockPanel.IPaneIndicator CreatePaneIndicator(ThemeBase theme) { return new PlainPaneIndicator(); }
        public DockPanel.IPanelIndicator CreatePanelIndicator(System.Windows.Forms.DockStyle style, ThemeBase theme) { return new PlainPanelIndicator(style); }
        public DockPanel.DockDragHandler.DockIndicator CreateDockIndicator(DockPanel.DockDragHandler dockDragHandler) { return new DockPanel.DockDragHandler.DockIndicator(dockDragHandler); }
    }
}
