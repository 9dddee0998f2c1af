// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
namespace Elegant.Ui
{
    /// <summary>Stand-in enum: the values its callers name.</summary>
    public enum GalleryItemDrawMode
    {
        Default,
        OwnerDraw,
        OwnerDrawFixed,
        Text,
        TextOnly,
        ItemText,
        Image,
        ImageOnly,
        ImageAndText,
        SmallImageAndText,
        LargeImageAndText,
        ClassicSmallImagesAndText,
        ContentAndText,
        DefaultExternal,
        DependOnMode,
        DrawDropDownSmallImagesNotDropDownLargeImages,
        FontAndColors,
        ItemsActivateOnMouseOver,
        Vertical
    }
}
