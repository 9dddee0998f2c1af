using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Impedance limits (kOhm) the user can choose from for the electrode check, and the
    /// logarithmic scale impedances are drawn on (0..60 kOhm).
    /// </summary>
    public static class ImpedanceCommon
    {
        public static readonly double[] ThresholdImpedances = { 5, 10, 20, 40, 50, 100 };

        public const double ThresholdImpedanceDefault = 10;

        /// <summary>Impedance (kOhm) above which an electrode counts as critical; used only between 0 and 1000.</summary>
        public static double CriticalValue;

        /// <summary>Upper end of the impedance scale (kOhm).</summary>
        public const double ScaleRange = 60;

        public static bool ValidThreshold(double Value)
        {
            return Array.IndexOf(ThresholdImpedances, Value) >= 0;
        }

        /// <summary>The neighbouring limit in Direction (+1 up, -1 down); the ends stay; an unknown value gives the default.</summary>
        public static int GetNextThresholdImpedance(int Value, int Direction)
        {
            int i = Array.IndexOf(ThresholdImpedances, (double)Value);
            if (i < 0)
            {
                return (int)ThresholdImpedanceDefault;
            }
            i = Math.Max(0, Math.Min(ThresholdImpedances.Length - 1, i + Math.Sign(Direction)));
            return (int)ThresholdImpedances[i];
        }

        /// <summary>
        /// Where an impedance lies on the scale (0..60): stretched at the low end by a logarithm of
        /// base LogBase (a base of 1 or less keeps the scale linear); 0 and 60 stay in place.
        /// </summary>
        public static double GetLogCorrectionFrw(double Impedance, double LogBase)
        {
            double x = Math.Max(0, Math.Min(ScaleRange, Impedance));
            if (LogBase <= 1)
            {
                return x;
            }
            return ScaleRange * Math.Log(1 + x * (LogBase - 1) / ScaleRange) / Math.Log(LogBase);
        }

        /// <summary>The palette index (0..MaxIndex) of an impedance on the scale.</summary>
        public static int ImpedanceValueToScaleIndex_(double Impedance, double LogBase, int MaxIndex)
        {
            int index = (int)(GetLogCorrectionFrw(Impedance, LogBase) / ScaleRange * MaxIndex);
            return Math.Max(0, Math.Min(MaxIndex, index));
        }
    }
}
