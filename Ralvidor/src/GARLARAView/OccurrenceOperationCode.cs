namespace Ralvidor.GARLARAView
{
    /// <summary>
    /// What a plot view did to an occurrence.
    /// </summary>
    public enum OccurrenceOperationCode
    {
        Remove = 0,
    }
}
