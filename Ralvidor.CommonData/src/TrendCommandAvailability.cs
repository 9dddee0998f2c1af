namespace Ralvidor.CommonData
{
    /// <summary>The commands a trend kind offers on its menu (TrendKindParameters.CommandAvail).</summary>
    [System.Flags]
    public enum TrendCommandAvailability
    {
        None = 0,
        ResetScale = 0x1,
    }
}
