namespace Ralvidor.CommonData
{
    /// <summary>How a chasing trend treats zero samples.</summary>
    public enum ZeroValueMode
    {
        None = 0,
        NoZeroValues = 1,
        DoNotFix = 2,
    }
}
