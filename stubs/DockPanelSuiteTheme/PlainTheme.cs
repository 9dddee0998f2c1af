// Stand-in for a DockPanelSuite theme package (none is served): plain system colours, no images.
using WeifenLuo.WinFormsUI.Docking;

namespace DockPanelSuiteTheme
{
    /// <summary>The plainest theme a DockPanel shows with: tabs and captions drawn in the system colours.</summary>
    public class PlainTheme : ThemeBase
    {
        public PlainTheme()
        {
            Skin = new DockPanelSkin();
            ColorPalette = new DockPanelColorPalette(new PlainPaletteFactory());
            ImageService = new PlainImageService();
            PaintingService = new PlainPaintingService();
            Measures.SplitterSize = 4;
            Measures.AutoHideSplitterSize = 4;
            Measures.DockPadding = 2;
            Extender.DockPaneStripFactory = new PlainFactory();
            Extender.DockPaneCaptionFactory = new PlainFactory();
            Extender.AutoHideStripFactory = new PlainFactory();
            Extender.AutoHideWindowFactory = new PlainFactory();
            Extender.DockWindowFactory = new PlainFactory();
            Extender.DockPaneSplitterControlFactory = new PlainFactory();
            Extender.WindowSplitterControlFactory = new PlainFactory();
            Extender.DockOutlineFactory = new PlainFactory();
            Extender.PaneIndicatorFactory = new PlainFactory();
            Extender.PanelIndicatorFactory = new PlainFactory();
            Extender.DockIndicatorFactory = new PlainFactory();
        }
    }
}
