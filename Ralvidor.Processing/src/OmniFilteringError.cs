/*
 * Filtering result codes; OK is zero, and the others report filter setup failures.
 */
namespace Ralvidor.Processing
{
    public enum OmniFilteringError
    {
        OK,
        FilterError,
        FilterParametersInvalid,
        IPPFIRInitError
    }
}
