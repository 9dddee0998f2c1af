namespace Ralvidor.CommonData
{
    /// <summary>
    /// The names the map views use for their view modes (GlobalProcessingViewMode).
    /// </summary>
    public static class SliceViewMode
    {
        public const GlobalProcessingViewMode Topo = GlobalProcessingViewMode.Scalp;
        public const GlobalProcessingViewMode Ligatures = GlobalProcessingViewMode.Ligature;
    }
}
