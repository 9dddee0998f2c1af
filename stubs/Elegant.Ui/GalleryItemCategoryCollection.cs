// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System.Collections.ObjectModel;

namespace Elegant.Ui
{
    /// <summary>The item categories of a gallery.</summary>
    public class GalleryItemCategoryCollection : Collection<GalleryItemCategory>
    {
        public void AddRange(GalleryItemCategory[] categories)
        {
            foreach (GalleryItemCategory c in categories)
                Add(c);
        }
    }
}
