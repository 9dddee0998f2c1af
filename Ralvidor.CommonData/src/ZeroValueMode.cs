namespace Ralvidor.CommonData
{
    /// <summary>How a chasing trend treats zero samples.</summary>
    public enum ZeroValueMode
    {
        None = 0,
        NoZeroValues = 1,
        DoNotFix = 2,
        /// <summary>Only the zeros before the first nonzero sample are left out.</summary>
        FixOnlyLeadingSequence = 3,
    }
}
