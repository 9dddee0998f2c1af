// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System.Drawing;

namespace Elegant.Ui
{
    /// <summary>The border of a flat button.</summary>
    public class FlatButtonAppearance
    {
        public Color BorderColor { get; set; }
        public int BorderSize { get; set; } = 1;
    }
}
