/*
 * Nineteen gain codes with fixed values; GainCodeToGainFactor turns each into a factor, and
 * Default100, G100 and None get 100.
 */
namespace Ralvidor.CommonData
{
    public enum GainCode
    {
        Gain200 = 0,
        GAIN300uV = 1,
        x7 = 2,
        Default100 = 3,
        G25 = 4,
        G50 = 5,
        G75 = 6,
        G100 = 7,
        G125 = 8,
        G150 = 9,
        G175 = 10,
        G200 = 11,
        G225 = 12,
        G250 = 13,
        G275 = 14,
        IA2X = 15,
        g0_5 = 16,
        uV50 = 17,
        None = 18,
    }
}
