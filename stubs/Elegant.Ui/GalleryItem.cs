// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System.Drawing;

namespace Elegant.Ui
{
    /// <summary>A gallery item: an image (small and large), a text and a tooltip.</summary>
    public class GalleryItem : GalleryItemBase
    {
        public GalleryItem()
        {
        }

        public GalleryItem(Image image, string tooltipText)
        {
            Image = image;
            TooltipText = tooltipText;
        }

        public GalleryItem(Image image, Image largeImage, string text, string tooltipText)
        {
            Image = image;
            LargeImage = largeImage;
            Text = text;
            TooltipText = tooltipText;
        }

        public Image Image { get; set; }
        public Image LargeImage { get; set; }
        public string Text { get; set; }

        public override string ToString()
        {
            return Text ?? TooltipText ?? "";
        }
    }
}
