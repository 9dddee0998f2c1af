namespace Ralvidor.CommonData
{
    /// <summary>What a publication takes from its source.</summary>
    [System.Flags]
    public enum PublishFlags
    {
        None = 0,
        Visual = 0x1,
        Entire = 0x2,
    }
}
