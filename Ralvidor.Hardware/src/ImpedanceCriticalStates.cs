namespace Ralvidor.Hardware
{
    /// <summary>
    /// Why the impedance check is not passed; a flag set (Ready: nothing stands in the way).
    /// </summary>
    [System.Flags]
    public enum ImpedanceCriticalStates
    {
        None = 0x0,
        Ready = 0x0,
        ImpedanceOver = 0x1,
        HighRef = 0x2,
        OutOfRange = 0x4,
        ReadError = 0x8,
        Invalid = 0x10,
        IncompatiblityResource = 0x20,
        User = 0x40,
        Ohm = 0x100,
        KOhm = 0x200,
        CF = 0x400,
        ChangesAll = 0x7F,
    }
}
