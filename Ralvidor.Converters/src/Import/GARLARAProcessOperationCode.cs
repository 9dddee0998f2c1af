namespace Ralvidor.Converters.Import
{
    /// <summary>
    /// Queries and edits ImportDataProcessorGARLARA.PerformOperation answers on a source document.
    /// </summary>
    public enum GARLARAProcessOperationCode
    {
        SessionCount = 0,
        SessionID = 1,
        SessionInfo = 2,
        MediaInfo = 3,
        SessionRemove = 4,
    }
}
