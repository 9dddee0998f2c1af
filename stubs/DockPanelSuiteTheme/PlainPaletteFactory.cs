// Stand-in for a DockPanelSuite theme package (none is served): plain system colours, no images.
using System.Drawing;
using WeifenLuo.WinFormsUI.Docking;

namespace DockPanelSuiteTheme
{
    /// <summary>Fills the palette with the system colours.</summary>
    internal class PlainPaletteFactory : IPaletteFactory
    {
        public void Initialize(DockPanelColorPalette palette)
        {
            // Only the entries set below get colours and the others keep their defaults, whereas
            // DockPanelSuite's own themes fill the whole palette from a theme file.
            palette.MainWindowActive.Background = SystemColors.AppWorkspace;
            palette.ToolWindowBorder = SystemColors.ControlDark;
            foreach (ToolWindowCaptionPalette c in new[] { palette.ToolWindowCaptionActive, palette.ToolWindowCaptionInactive })
            {
                c.Background = c == palette.ToolWindowCaptionActive ? SystemColors.ActiveCaption : SystemColors.InactiveCaption;
                c.Text = c == palette.ToolWindowCaptionActive ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText;
                c.Button = c.Text;
                c.Grip = SystemColors.ControlDark;
            }
            foreach (TabPalette t in new[] { palette.TabSelectedActive, palette.TabSelectedInactive, palette.TabUnselectedHovered })
            {
                t.Background = SystemColors.Window;
                t.Text = SystemColors.WindowText;
                t.Button = SystemColors.WindowText;
            }
            palette.TabUnselected.Background = SystemColors.Control;
            palette.TabUnselected.Text = SystemColors.ControlText;
        }
    }
}
