namespace Ralvidor.Converters.EDF
{
    /// <summary>
    /// How EDF samples are taken in: as stored, scaled to physical values, or chosen from the file.
    /// </summary>
    public enum EDFImportMode
    {
        Detect = 0,
        Raw = 1,
        Processed = 2,
    }
}
