namespace Ralvidor.CommonData
{
    /// <summary>State bits of a band.</summary>
    [System.Flags]
    public enum BandEnabledState
    {
        None = 0,
        DescriptionEnabled = 1 << 0,
        IsValid = 1 << 1,
        IsVariable = 1 << 2,
    }
}
