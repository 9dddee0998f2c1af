namespace Ralvidor.GARLARAView
{
    /// <summary>Values of a plot view's scroll direction (PlotView.ScrollDirection): back below 0, forward above.</summary>
    public static class ScrollDirection
    {
        public const int NoScroll = 0;
    }
}
