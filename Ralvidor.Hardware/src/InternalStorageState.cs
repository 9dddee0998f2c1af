namespace Ralvidor.Hardware
{
    /// <summary>
    /// State of the amplifier's memory card; a flag set so that a wait can accept several states.
    /// A card present is Off (its record not found: the device characteristics' NotFound) or On
    /// (recording: the characteristics' MemoryCardExists, the wizard's Recording).
    /// </summary>
    [System.Flags]
    public enum InternalStorageState
    {
        Unknown = 0x0,
        Off = 0x1,
        On = 0x2,
        Recording = On,
        NotFound = Off,
        MemoryCardExists = On,
        BadFormat = 0x20,
        Error = 0x40,
    }
}
