namespace Ralvidor.CommonData
{
    /// <summary>
    /// Where a gradient scale may be used; tested as flags.
    /// </summary>
    [System.Flags]
    public enum GradientScaleTypeFlag : uint
    {
        None = 0,
        Standard = 0x1,
        Diverging = 0x2,
        Impedance = 0x4,
        EventMarker = 0x8,
        ICATopography = 0x10,
        Auto = 0x100,
    }
}
