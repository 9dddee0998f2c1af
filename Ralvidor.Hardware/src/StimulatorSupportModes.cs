namespace Ralvidor.Hardware
{
    /// <summary>
    /// Settings of a stimulator the device lets the user change; a flag set.
    /// </summary>
    [System.Flags]
    public enum StimulatorSupportModes
    {
        None = 0x0,
        Power = 0x1,
        Rep = 0x2,
        Pattern = 0x4,
    }
}
