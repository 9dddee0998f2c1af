namespace Ralvidor.CommonData.Media
{
    /// <summary>Index of a page margin in a margin set (PrintPageMargin.Value).</summary>
    public enum EMargins
    {
        left = 0,
        right = 1,
        top = 2,
        bottom = 3,
    }
}
