namespace Ralvidor.Processing
{
    /// <summary>How an ICA solution ended.</summary>
    public enum ICA_SolveResult
    {
        OK,
        Cancelled,
        InvalidData,
        NoData,
        NoConverge,
    }
}
