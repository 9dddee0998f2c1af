namespace Ralvidor.CommonData
{
    /// <summary>
    /// How electrodes are named in the impedance view.
    /// </summary>
    [System.Flags]
    public enum ElectrodeNameMode
    {
        None = 0,
        Logical = 0x1,
        Physical = 0x2,
        Numeric = 0x4,
        SingleLoadedStimuli = 0x8,
        LogicalOnly = 0x10,
        NumericName = 0x20,
        PhysicalName = 0x40,
        PhysicalNumeric = 0x80,
        Branded = 0x100,
        OneBased = 0x200,
    }
}
