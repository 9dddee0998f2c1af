namespace Ralvidor.CommonData
{
    /// <summary>How a trend time aperture sets the visible time span.</summary>
    public enum TrendTimeApertureMode
    {
        Undefined = 0,
        DiscreteToPage = 1,
        Sweep = 2,
        CmPerHour = 3,
    }
}
