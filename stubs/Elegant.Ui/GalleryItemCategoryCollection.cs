// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.

namespace Elegant.Ui
{
    /// <summary>The item categories of a gallery.</summary>
    public class GalleryItemCategoryCollection : ListWithEvents<object>
    {
        public void AddRange(GalleryItemCategory[] categories)
        {
            foreach (GalleryItemCategory c in categories)
                Add(c);
        }
    }
}
