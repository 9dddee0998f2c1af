namespace Ralvidor.CommonData
{
    /// <summary>
    /// How the user changes the vertical scale; combined as flags.
    /// </summary>
    [System.Flags]
    public enum VerticalScaleInteractionMode : uint
    {
        None = 0,
        Wheel = 1,
        Scroll = 2,
        Arrows = 4,
        // The gain shown in microvolts a millimetre rather than in percent.
        Microvolts = 8,
        Normal = None,
        // The names the EEG window uses: the gain in abstract units (percent), or as scale coefficients (volts a length).
        Abstract = Normal,
        ScaleCoefficients = Microvolts,
    }
}
