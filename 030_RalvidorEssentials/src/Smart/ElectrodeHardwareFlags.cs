namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// Unknown is 0xFF, not 0, so a zeroed byte reads as Standard rather than Unknown.
    /// </summary>
    public enum ElectrodeHardwareFlags : byte
    {
        Unknown = 0xFF,
        Standard = 0x00,
        DrySupportedAndOff = 0x01,
        DrySupportedAndOn = 0x02,

        // names other parts use
        None = Standard,
        Active = 3,
        Configured = 4,
        Dry = 5,
        OPEN = 6,
        Used = 7,
    }
}
