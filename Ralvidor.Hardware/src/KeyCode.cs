namespace Ralvidor.Hardware
{
    /// <summary>
    /// Keys of the amplifier's keypad.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Impedance = 1,
        ThresholdDown = 2,
        ThresholdUp = 3,
    }
}
