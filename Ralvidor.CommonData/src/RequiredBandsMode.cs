namespace Ralvidor.CommonData
{
    /// <summary>Which band values a trend bank needs.</summary>
    [System.Flags]
    public enum RequiredBandsMode
    {
        NotRequired = 0,
        Variables = 1 << 0,
        Expressions = 1 << 1,
        Full = Variables | Expressions,
    }
}
