// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System.Drawing;

namespace Elegant.Ui
{
    /// <summary>A glyph painted from a texture image.</summary>
    public class TextureGlyph : Glyph
    {
        public Bitmap Texture { get; set; }
    }
}
