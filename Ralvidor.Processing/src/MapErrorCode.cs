/*
 * Result codes for building a map; OK is zero, and the rest name problems.
 */
namespace Ralvidor.Processing
{
    public enum MapErrorCode
    {
        OK,
        NotEnoughPoints,
        InvalidParameters,
        ElectrodesTight,
        ElectrodesCoincide,
        PolynomError,
        Unfinished
    }
}
