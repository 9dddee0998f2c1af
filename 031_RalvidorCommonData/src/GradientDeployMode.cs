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
    }
}
