namespace Ralvidor.CommonData.BinarySerialization
{
    /// <summary>
    /// Widths of the numeric text fields of EDF-like headers.
    /// </summary>
    public enum EDFStringFormat
    {
        Length_4 = 4,
        Length_8 = 8,
    }
}
