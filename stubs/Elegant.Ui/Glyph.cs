// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System.Drawing;

namespace Elegant.Ui
{
    /// <summary>How a skin paints a part: here a plain colour.</summary>
    public class Glyph
    {
        public Color BackgroundColor { get; set; }
    }
}
