namespace Ralvidor.Hardware
{
    /// <summary>
    /// Capabilities of an audio device; a flag set.
    /// </summary>
    [System.Flags]
    public enum AudioCapabilitiesFlags
    {
        None = 0x0,
        InHardwareEncoding = 0x1,
    }
}
