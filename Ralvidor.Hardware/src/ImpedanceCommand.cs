/*
 * Flag values an impedance event carries in ImpedanceEventArgs.command, combined with OR and
 * tested against the masks at the end.
 */
namespace Ralvidor.Hardware
{
    /// <summary>
    /// What an impedance event tells its listeners; a flag set.
    /// </summary>
    [System.Flags]
    public enum ImpedanceCommand
    {
        None = 0x0,
        ImpedanceColorChanged = 0x1,
        FrequencyChanged = 0x2,
        RestrictionChange = 0x4,
        Gain = 0x8,
        ThresholdChanged = 0x10,
        CriticalChanged = 0x20,
        ImpedanceCritical = 0x40,
        OddOnChanged = 0x80,
        OddOffChanged = 0x100,
        Controlling = 0x200,
        EnableAuto = 0x400,
        StopDevice = 0x1000,
        StopInput = 0x2000,
        YesComplete = 0x4000,
        /// <summary>
        /// The masks are unions of the flags above: 0x60 covers CriticalChanged and
        /// ImpedanceCritical, and 0x70 adds ThresholdChanged.
        /// </summary>
        ThresholdMask = 0x10,
        CriticalMask = 0x60,
        StateMask = 0x70,
    }
}
