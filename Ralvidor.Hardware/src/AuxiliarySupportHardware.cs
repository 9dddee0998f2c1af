namespace Ralvidor.Hardware
{
    /// <summary>
    /// Auxiliary sensors a device supports; a flag set.
    /// </summary>
    [System.Flags]
    public enum AuxiliarySupportHardware
    {
        None = 0x0,
        PULSE1 = 0x1,
        GSR = 0x2,
        /// <summary>A stimulator's port (photic or sound).</summary>
        Stimulator = 0x4,
    }
}
