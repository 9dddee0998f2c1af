namespace Ralvidor.CommonData
{
    /// <summary>
    /// Which context menu a plot view asks its host to show.
    /// </summary>
    public enum ExternalContextMode
    {
        None = 0,
        General = 1,
        Note = 2,
        OccurrenceMenu = 3,
        OccurrenceMenuEdit = 4,
    }
}
