namespace Ralvidor.Converters.Import
{
    /// <summary>
    /// Kind of a file offered for import, from its first bytes or its extension.
    /// </summary>
    public enum ForeignDataFileType
    {
        Unknown = 0,
        Nul = 1,
        ReadFile4 = 2,
        GARLARA8 = 3,
        ObsaNorZIP = 4,
        ExportFormat = 5,
        EDFFormat = 6,
        RawEEG9 = 7,
    }
}
