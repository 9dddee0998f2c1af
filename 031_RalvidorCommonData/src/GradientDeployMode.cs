namespace Ralvidor.CommonData
{
    /// <summary>
    /// How a gradient scale is prepared for drawing.
    /// </summary>
    public enum GradientDeployMode
    {
        Default = 0,
        Automatic = 1,
        Auto = 2,
        UserDefined = 3,
        AheadAsDefault = 4,
    }
}
