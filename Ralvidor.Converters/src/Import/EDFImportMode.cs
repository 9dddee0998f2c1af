namespace Ralvidor.Converters.Import
{
    /// <summary>
    /// How EDF samples are taken in (as stored, scaled to physical values, or chosen from the
    /// file), and how its channels are matched: through the mapping table or onto a model montage.
    /// </summary>
    [System.Flags]
    public enum EDFImportMode
    {
        Detect = 0,
        Raw = 1,
        Processed = 2,
        ApplyMappingTable = 4,
        MapToModel = 8,
    }
}
