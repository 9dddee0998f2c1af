// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
namespace Elegant.Ui
{
    /// <summary>The glyphs of a check box in one state: its background and its check mark.</summary>
    public class CheckBoxPaintInformation : PaintInformation
    {
        public Glyph CheckGlyph { get; set; }
    }
}
