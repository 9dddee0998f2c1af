// Stand-in for a DockPanelSuite theme package (none is served): plain system colours, no images.
using System.Drawing;
using WeifenLuo.WinFormsUI.Docking;

namespace DockPanelSuiteTheme
{
    /// <summary>The theme's images: blank placeholders.</summary>
    internal class PlainImageService : IImageService
    {
        /// <summary>
        /// Every image is this one shared blank 16×16 bitmap, so disposing any returned image
        /// disposes all of them. DockPanelSuite's own themes return a separate drawn glyph for each
        /// property.
        /// </summary>
        private static readonly Bitmap blank = new Bitmap(16, 16);

        public Bitmap Dockindicator_PaneDiamond { get { return blank; } }
        public Bitmap Dockindicator_PaneDiamond_Fill { get { return blank; } }
        public Bitmap Dockindicator_PaneDiamond_Hotspot { get { return blank; } }
        public Bitmap DockIndicator_PaneDiamond_HotspotIndex { get { return blank; } }
        public Image DockIndicator_PanelBottom { get { return blank; } }
        public Image DockIndicator_PanelFill { get { return blank; } }
        public Image DockIndicator_PanelLeft { get { return blank; } }
        public Image DockIndicator_PanelRight { get { return blank; } }
        public Image DockIndicator_PanelTop { get { return blank; } }
        public Bitmap DockPane_Close { get { return blank; } }
        public Bitmap DockPane_List { get { return blank; } }
        public Bitmap DockPane_Dock { get { return blank; } }
        public Bitmap DockPaneActive_AutoHide { get { return blank; } }
        public Bitmap DockPane_Option { get { return blank; } }
        public Bitmap DockPane_OptionOverflow { get { return blank; } }
        public Bitmap DockPaneActive_Close { get { return blank; } }
        public Bitmap DockPaneActive_Dock { get { return blank; } }
        public Bitmap DockPaneActive_Option { get { return blank; } }
        public Bitmap DockPaneHover_Close { get { return blank; } }
        public Bitmap DockPaneHover_List { get { return blank; } }
        public Bitmap DockPaneHover_Dock { get { return blank; } }
        public Bitmap DockPaneActiveHover_AutoHide { get { return blank; } }
        public Bitmap DockPaneHover_Option { get { return blank; } }
        public Bitmap DockPaneHover_OptionOverflow { get { return blank; } }
        public Bitmap DockPanePress_Close { get { return blank; } }
        public Bitmap DockPanePress_List { get { return blank; } }
        public Bitmap DockPanePress_Dock { get { return blank; } }
        public Bitmap DockPanePress_AutoHide { get { return blank; } }
        public Bitmap DockPanePress_Option { get { return blank; } }
        public Bitmap DockPanePress_OptionOverflow { get { return blank; } }
        public Bitmap DockPaneActiveHover_Close { get { return blank; } }
        public Bitmap DockPaneActiveHover_Dock { get { return blank; } }
        public Bitmap DockPaneActiveHover_Option { get { return blank; } }
        public Image TabActive_Close { get { return blank; } }
        public Image TabInactive_Close { get { return blank; } }
        public Image TabLostFocus_Close { get { return blank; } }
        public Image TabHoverActive_Close { get { return blank; } }
        public Image TabHoverInactive_Close { get { return blank; } }
        public Image TabHoverLostFocus_Close { get { return blank; } }
        public Image TabPressActive_Close { get { return blank; } }
        public Image TabPressInactive_Close { get { return blank; } }
        public Image TabPressLostFocus_Close { get { return blank; } }
    }
}
