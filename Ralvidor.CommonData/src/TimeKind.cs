/*
 * Names six kinds of time with the fixed values zero to five.
 */
namespace Ralvidor.CommonData
{
    public enum TimeKind
    {
        Exact = 0,
        Corrected = 1,
        Absolute = 2,
        Recorded = 3,
        Correction = 4,
        TripleMedian = 5,
    }
}
