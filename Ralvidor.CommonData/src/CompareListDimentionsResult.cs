namespace Ralvidor.CommonData
{
    /// <summary>How the sizes of two lists compare.</summary>
    public enum CompareListDimentionsResult
    {
        SameSize = 0,
        BothNull = 1,
        BothEmpty = 2,
        FirstNullSecondNotEmpty = 3,
        FirstNotEmptySecondNull = 4,
        BothNotNullButSizeDifferent = 5,
    }
}
