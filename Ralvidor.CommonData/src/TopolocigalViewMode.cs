namespace Ralvidor.CommonData
{
    /// <summary>
    /// The name the correlation maps use for their view mode (GlobalProcessingViewMode).
    /// </summary>
    public static class TopolocigalViewMode
    {
        public const GlobalProcessingViewMode MapView = GlobalProcessingViewMode.Scalp;
    }
}
