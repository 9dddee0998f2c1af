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
        DrySupportedAndOn = 0x02
    }
}
