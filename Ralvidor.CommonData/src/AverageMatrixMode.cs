namespace Ralvidor.CommonData
{
    /// <summary>
    /// How an average matrix is offered: as an average reference, and whether the montage page
    /// hides it; combined as flags.
    /// </summary>
    [System.Flags]
    public enum AverageMatrixMode
    {
        None = 0,
        AverageMatrix = 0x1,
        Invisible = 0x2,
    }
}
