namespace Ralvidor.CommonData
{
    /// <summary>
    /// Main kind of view a processing window shows.
    /// </summary>
    public enum GlobalProcessingViewMode
    {
        Plot = 0,
        Scalp = 1,
        Table = 2,
        TemporalPeriod = 3,
        Ligature = 4,
    }
}
