namespace Ralvidor.CommonData
{
    /// <summary>
    /// How a gradient scale is prepared for drawing.
    /// </summary>
    public enum GradientDeployMode
    {
        Default = 0,
        Bitmap = 100,
        Uint = 101,
        Reversed = 102,
        ImpedanceAndDCInput = 103,
        Automatic = 1,
        Auto = 2,
        UserDefined = 3,
        AheadAsDefault = 4,
        ReschedulePalette = 104,
        ForButton = 105,
        Float1024 = 106,
        PaletteUnit = 107,
        Horizontal = 0x1000,
        Page = 0x2000,
    }
}
