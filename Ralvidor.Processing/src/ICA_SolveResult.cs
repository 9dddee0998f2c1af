/*
 * Outcome of an ICA solve: success, cancellation, or one of three failures.
 */
namespace Ralvidor.Processing
{
    public enum ICA_SolveResult
    {
        OK,
        Cancelled,
        NoData,
        InvalidData,
        NoConverge
    }
}
