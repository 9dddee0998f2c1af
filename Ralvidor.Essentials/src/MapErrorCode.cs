namespace Ralvidor.Essentials
{
    /// <summary>
    /// Result of building a topographic map; only OK (and its synonyms) means success.
    /// </summary>
    public enum MapErrorCode
    {
        NoError = OK,
        OK = 0,
        None = OK,
        Success = OK,
        NotEnoughPoints = 1,
        InvalidParameters = 2,
        ElectrodesTight = 3,
        ElectrodesCoincide = 4,
        PolynomError = 5,
        Unfinished = 6,
        CalculationError = 7,
        CoincidePoints = 8,
        ControlFrameFailure = 9,
        CoordinatesUnspread = 10,
        ExpandingFrameFailure = 11,
        IntersectingCoordinates = 12,
        InvalidCoordinates = 13,
        NotEnoughMemory = 14,
        ParamError = 15,
        TightPoints = 16,
        TooFewCoordinates = 17,
    }
}
