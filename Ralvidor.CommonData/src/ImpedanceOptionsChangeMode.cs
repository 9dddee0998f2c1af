namespace Ralvidor.CommonData
{
    /// <summary>
    /// Which impedance options changed; a flag set (1: scale, 2: threshold, 64: the head is
    /// drawn anew).
    /// </summary>
    [System.Flags]
    public enum ImpedanceOptionsChangeMode
    {
        None = 0x0,
        Scale = 0x1,
        Threshold = 0x2,
        HeadBoxConnecting = 0x4,
        NameMode = 0x40,
        Setup = Scale | Threshold | NameMode,
    }
}
