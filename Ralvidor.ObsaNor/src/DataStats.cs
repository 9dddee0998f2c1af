/*
 * Accumulates a count, extremes, a negative-value flag, sums and squared sums of float values.
 * Callers feed each value through the separate Check methods, UpdateSums and IncValueCount, and
 * GetDeviation combines the results.
 */
using System;

namespace Ralvidor.ObsaNor
{
    public class DataStats
    {
        public DataStats()
        {
            Reset();
        }

        #region ValueCounts

        public int ValueCount { get; private set; }
        public void IncValueCount() { ValueCount++; }
        public void IncValueCount(int IncCount) { ValueCount += IncCount; }

        #endregion

        #region Min/Max ranges and adjustments

        public float ValueMax { get; private set; }
        public float ValueMin { get; private set; }

        public bool NegativePresent { get; set; }

        public void CheckNegative(float _Value)
        {
            if (_Value < 0) NegativePresent = true;
        }

        public void CheckMin(float _Value)
        {
            if (_Value < ValueMin) ValueMin = _Value;
        }

        public void CheckMax(float _Value)
        {
            if (_Value > ValueMax) ValueMax = _Value;
        }

        public void CheckMinMax(float _Value)
        {
            CheckMin(_Value);
            CheckMax(_Value);
        }

        public float GetValueAbs()
        {
            // Returns the signed extreme with the larger magnitude, and the minimum on a tie: a
            // minimum of -5 and a maximum of 3 give -5.
            if (Math.Abs(ValueMax) > Math.Abs(ValueMin)) return ValueMax;
            return ValueMin;
        }

        #endregion

        #region Sums & Deviation

        public double ValueSum { get; private set; }
        public double ValueSqrSum { get; private set; }

        /// <summary>
        /// Leaves ValueCount unchanged; it must be raised separately with IncValueCount for
        /// GetDeviation to divide correctly.
        /// </summary>
        public void UpdateSums(float _Value)
        {
            ValueSum += _Value;
            ValueSqrSum += _Value * _Value;
        }

        /// <summary>
        /// Calculates Standard Deviation:
        /// sig = sqrt( SUM(xi2) - (SUM(xi)2 /N))/ (N - 1)
        /// </summary>
        public float GetDeviation()
        {
            if (ValueSqrSum > 0 && ValueCount > 1)
            {
                var sqrsum = ValueSum * ValueSum;
                var n = (double)ValueCount;
                var n1 = n - 1;
                // Abs keeps rounding error from putting a negative number under the root. Example:
                // values 2 and 4 give sums 6 and 20, so (20 - 36/2)/1 = 2 and the result is about
                // 1.414.
                var dev = (float)Math.Sqrt(Math.Abs(ValueSqrSum - sqrsum / n) / n1); // Standard deviation
                if (!float.IsNaN(dev)) return dev;
            }
            return 0;
        }
        #endregion

        #region Additionals

        public bool Valid()
        {
            // False after Reset, and also when all values seen are equal: a single value 3 sets
            // both extremes to 3.
            return ValueMin < ValueMax;
        }
        #endregion

        #region Reset

        public void Reset()
        {
            ValueCount = 0;
            // The extremes start inverted so that the first CheckMinMax call sets both.
            ValueMax = float.MinValue;
            ValueMin = float.MaxValue;
            ValueSqrSum = 0;
            ValueSum = 0;
            NegativePresent = false;
        }
        #endregion
    }
}
