// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
namespace Elegant.Ui
{
    /// <summary>A category of a colour gallery (standard colours, recent colours...).</summary>
    public class ColorItemCategory : GalleryItemCategory
    {
        public ColorItemCategory(string name, string caption, bool captionVisible, bool expanded) : base(name, caption)
        {
            CaptionVisible = captionVisible;
            Expanded = expanded;
        }

        public ColorItemCategory(string name, string caption, bool captionVisible, bool expanded, object colors, object tooltips) : this(name, caption, captionVisible, expanded)
        {
        }

        public bool CaptionVisible { get; set; }
    }
}
