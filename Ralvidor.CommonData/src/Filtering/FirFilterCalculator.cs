using System;

namespace Ralvidor.CommonData.Filtering
{
    /// <summary>
    /// Works out a FIR filter's taps and its magnitude response over 2^magnitudeCalcFFTPower
    /// points (bins 0..N/2, frequency k * fs / N), for the filter page's graphs.
    /// </summary>
    public class FirFilterCalculator
    {
        public const int magnitudeCalcFFTPower = 10;

        double[] filterCoeff;

        double[] magnitudeResponse;

        /// <summary>Designs the filter for the sampling frequency; false when it cannot be built.</summary>
        public bool CalculateFilterParamIpp(FirSpecification Spec, double SamplingFrequency)
        {
            filterCoeff = Spec.DesignTaps(SamplingFrequency);
            magnitudeResponse = null;
            if (filterCoeff == null) return false;
            return CalculateMagnitudeResponse(Spec, filterCoeff, false);
        }

        /// <summary>
        /// The magnitude response of the given taps, scaled to a peak of 1 when Normalize is set.
        /// </summary>
        public bool CalculateMagnitudeResponse(FirSpecification Spec, double[] Coef, bool Normalize)
        {
            magnitudeResponse = null;
            if (Coef == null || Coef.Length == 0) return false;
            filterCoeff = Coef;
            int n = 1 << magnitudeCalcFFTPower;
            var m = new double[n / 2 + 1];
            double peak = 0;
            for (int k = 0; k < m.Length; k++)
            {
                double w = 2 * Math.PI * k / n, re = 0, im = 0;
                for (int i = 0; i < Coef.Length; i++)
                {
                    re += Coef[i] * Math.Cos(w * i);
                    im -= Coef[i] * Math.Sin(w * i);
                }
                m[k] = Math.Sqrt(re * re + im * im);
                peak = Math.Max(peak, m[k]);
            }
            if (Normalize && peak > 0)
            {
                for (int k = 0; k < m.Length; k++) m[k] /= peak;
            }
            magnitudeResponse = m;
            return true;
        }

        public double[] GetFilterCoeff()
        {
            return filterCoeff;
        }

        public void GetMagnitudeResponse(out double[] Response)
        {
            Response = magnitudeResponse;
        }
    }
}
