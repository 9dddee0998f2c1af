namespace Ralvidor.Hardware
{
    /// <summary>
    /// Test signal a device can feed to its inputs.
    /// </summary>
    public enum TestSignalSupportMode
    {
        None = 0,
        Internal = 1,
        External = 2,
    }
}
