namespace Ralvidor.Hardware
{
    /// <summary>
    /// State of the amplifier's memory card; a flag set so that a wait can accept several states.
    /// </summary>
    [System.Flags]
    public enum InternalStorageState
    {
        Unknown = 0x0,
        Off = 0x1,
        On = 0x2,
        Recording = 0x4,
        NotFound = 0x8,
        MemoryCardExists = 0x10,
        BadFormat = 0x20,
        Error = 0x40,
    }
}
