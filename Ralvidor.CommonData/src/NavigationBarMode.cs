namespace Ralvidor.CommonData
{
    /// <summary>
    /// Parts shown by the navigation bar.
    /// </summary>
    [System.Flags]
    public enum NavigationBarMode : ushort
    {
        None = 0,
        Full = 0xFFFF,
        Occurrences = 1,
    }
}
