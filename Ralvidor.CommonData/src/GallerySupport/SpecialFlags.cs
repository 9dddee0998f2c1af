namespace Ralvidor.CommonData.GallerySupport
{
    /// <summary>
    /// Flags of a gallery entry kept for the application's own marks.
    /// </summary>
    public static class SpecialFlags
    {
        public const GalleryValueFlags Special1 = (GalleryValueFlags)0x1000000;
    }
}
