namespace Ralvidor.Essentials.Base
{
    /// <summary>
    /// Bits of an event word of the event (CMP) channel: the device's data-correction flags sit in
    /// the high byte below the sign bit, the marker code below them.
    /// </summary>
    public enum Event
    {
        DataCorrectionMask = 0x7F00,
    }
}
