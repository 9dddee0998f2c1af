// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
namespace Elegant.Ui
{
    /// <summary>A named group of gallery items.</summary>
    public class GalleryItemCategory
    {
        public GalleryItemCategory()
        {
        }

        public GalleryItemCategory(string name, string caption)
        {
            Name = name;
            Caption = caption;
        }

        public string Name { get; set; }
        public string Caption { get; set; }
        public bool Expanded { get; set; } = true;
    }
}
