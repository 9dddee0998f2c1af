namespace Ralvidor.Converters.WinHRV
{
    /// <summary>
    /// Kind of a mark in a WinHRV file.
    /// </summary>
    public enum HRVMarkType : short
    {
        UserDefinedPoint = 0,
        UserDefinedVertical = 1,
        Interval = 2,
    }
}
