namespace Ralvidor.CommonData
{
    /// <summary>
    /// The scroll bounds a document window reports (the name the windows use for ScrollPositionBoundsDual).
    /// </summary>
    public class ScrollPositionBounds : ScrollPositionBoundsDual
    {
    }
}
