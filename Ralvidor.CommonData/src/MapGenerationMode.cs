namespace Ralvidor.CommonData
{
    /// <summary>
    /// The names a map slice uses for how its map is generated (GlobalProcessingViewMode).
    /// </summary>
    public static class MapGenerationMode
    {
        public const GlobalProcessingViewMode Interpolation = GlobalProcessingViewMode.Scalp;
        public const GlobalProcessingViewMode Ligatures = GlobalProcessingViewMode.Ligature;
    }
}
