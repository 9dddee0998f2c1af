namespace Ralvidor.CommonData
{
    /// <summary>
    /// Impedance limits (kOhm) the user can choose from for the electrode check.
    /// </summary>
    public static class ImpedanceCommon
    {
        public static readonly double[] ThresholdImpedances = { 5, 10, 20, 40, 50, 100 };
    }
}
