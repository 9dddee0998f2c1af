namespace Nostrum.XDynamicModule
{
    /// <summary>
    /// Kind of an EEG file met on import.
    /// </summary>
    public enum EEGFileType
    {
        None = 0,
        undef = None,
        garlara,
        haemosW,
        database,
        dwn,
        edf,
        edf_2,
        brain,
    }
}
