// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System.Drawing;

namespace Elegant.Ui
{
    /// <summary>A colour of a colour gallery.</summary>
    public class ColorItem : GalleryItem
    {
        public ColorItem(Color color, string tooltipText, string categoryName)
        {
            Color = color;
            TooltipText = tooltipText;
            CategoryName = categoryName;
        }

        public Color Color { get; set; }
    }
}
