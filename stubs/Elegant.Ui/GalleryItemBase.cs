// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
namespace Elegant.Ui
{
    /// <summary>Base of the items a gallery holds.</summary>
    public class GalleryItemBase
    {
        public string CategoryName { get; set; }
        public string TooltipText { get; set; }
    }
}
