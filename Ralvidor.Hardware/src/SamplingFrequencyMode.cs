namespace Ralvidor.Hardware
{
    /// <summary>
    /// How a requested sampling frequency is matched to the frequencies a device offers.
    /// </summary>
    public enum SamplingFrequencyMode
    {
        Nearest = 0,
        Supported = 1,
        Nominal = 2,
        Filtering = 3,
        InputControl = 4,
        CompactOrExtended = 5,
    }
}
