namespace Ralvidor.CommonData
{
    /// <summary>
    /// What a band is kept for; NONE is an ordinary band of the set, shown in the reports.
    /// </summary>
    public enum BandServiceMode
    {
        NONE = 0,
    }
}
