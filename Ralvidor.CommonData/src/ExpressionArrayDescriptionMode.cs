namespace Ralvidor.CommonData
{
    /// <summary>
    /// How an expression array describes itself: the bands' names only (Summarised, also Auto),
    /// their frequency ranges (RawValues), or names with ranges, invalid bands marked.
    /// </summary>
    public enum ExpressionArrayDescriptionMode
    {
        Auto = 0,
        Summarised,
        RawValues,
        FULL_DEFAULTPARAMTERNAMES_VALIDATE,
    }
}
