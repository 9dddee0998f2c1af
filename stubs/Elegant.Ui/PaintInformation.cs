// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System.Drawing;

namespace Elegant.Ui
{
    /// <summary>The glyphs a skin paints a control with in one state.</summary>
    public class PaintInformation
    {
        public Glyph BackgroundGlyph { get; set; }
        public Color ForegroundColor { get; set; } = SystemColors.ControlText;
    }
}
