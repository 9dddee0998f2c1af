namespace Ralvidor.CommonData
{
    /// <summary>
    /// Where a publication goes; types that carry the SLICE_LAYOUT bit publish a slice layout.
    /// </summary>
    public enum PublishParametersType : uint
    {
        None = 0,
        PUBLISH_IMAGE_BMP = 1,
        PUBLISH_IMAGE_JPG = 2,
        PUBLISH_IMAGE_METAFILE = 3,
        PUBLISH_SLIDE_VIEW = 4,
        SLICE_LAYOUT = 0x100,
        PUBLISH_SLICE_LAYOUT_SINGLE = 0x101,
    }
}
