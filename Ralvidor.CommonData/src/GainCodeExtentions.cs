/*
 * A single switch turns each gain code into a number; codes that share a number share a case.
 */
namespace Ralvidor.CommonData
{
    /// <summary>
    /// The microvolts a millimetre that each gain code stands for.
    /// </summary>
    public static class GainCodeExtentions
    {
        public static double GainCodeToGainFactor(this GainCode Code)
        {
            switch (Code)
            {
                case GainCode.g0_5: return 0.5;
                case GainCode.IA2X: return 2;
                case GainCode.x7: return 7;
                case GainCode.G25: return 25;
                // uV50 and G50 both give 50, as Gain200 and G200 both give 200.
                case GainCode.uV50:
                case GainCode.G50: return 50;
                case GainCode.G75: return 75;
                case GainCode.G125: return 125;
                case GainCode.G150: return 150;
                case GainCode.G175: return 175;
                case GainCode.Gain200:
                case GainCode.G200: return 200;
                case GainCode.G225: return 225;
                case GainCode.G250: return 250;
                case GainCode.G275: return 275;
                case GainCode.GAIN300uV: return 300;
            }
            // Default100, G100, None and any value outside the enum all end here; for example,
            // (GainCode)99 gives 100.
            return 100;
        }
    }
}
