/*
 * Lists ten value kinds numbered from zero; SquareRoot, at zero, is the default value.
 */
namespace Ralvidor.CommonData
{
    public enum DataValueMode
    {
        SquareRoot = 0,
        SummarySquareRoot = 1,
        EstimatedPower = 2,
        Amplitude = 3,
        SqrtAmplitude = 4,
        Square = 5,
        Sqrt = 6,
        ActiveData = 7,
        Range = 8,
        FullRange = 9,
    }
}
