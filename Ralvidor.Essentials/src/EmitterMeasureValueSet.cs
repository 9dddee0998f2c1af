/*
 * Accumulates running statistics over a stream of float samples; the scope bits given at
 * construction decide which of count, minimum and maximum, sum, sum of squares and FIR-filtered
 * range AddValue updates. Mean, Spread, DelayLineSpread and StandardDeviation are derived on
 * demand from those fields. SetFirCoefficients sizes a circular delay line to the coefficient
 * array, after which each sample is fed into it and the minimum and maximum of the filtered output
 * are tracked. Clear resets the accumulators but keeps the delay line and the coefficients.
 */
using System;
using System.Text;

namespace Ralvidor.Essentials
{
    public class EmitterMeasureValueSet
    {
        EmitterMeasureSetScope scope = EmitterMeasureSetScope.All;
        float[] firCoeff = null;
        float[] delayline = null;
        int DelayLinePointer = 0;
        public float Sum, SqrSum;
        public int Count;
        public float ValueMax, ValueMin;
        public bool Complete;
        public float ValueDelayLineMax, ValueDelayLineMin;
        
        /// <summary>
        /// True when any scope bit is set.
        /// </summary>
        public bool ScopeValid { get { return scope > 0; } }
        public bool ScopeFir { get { return (scope & EmitterMeasureSetScope.SpreadFir) > 0; } }

        public EmitterMeasureValueSet(EmitterMeasureSetScope scope)
        {
            this.scope = scope;
            Clear();
        }

        /// <summary>
        /// Coefficients are kept only under SpreadFir, but the delay line is sized from the
        /// argument either way; a null argument removes both, and the pointer restarts at slot 0.
        /// </summary>
        public void SetFirCoefficients(float[] firCoeff)
        {
            if ((scope & EmitterMeasureSetScope.SpreadFir) > 0)
            {
                this.firCoeff = firCoeff;
            }
            else this.firCoeff = null;
            if (firCoeff != null) delayline = new float[firCoeff.Length]; else delayline = null;
            DelayLinePointer = 0;
        }

        /// <summary>
        /// Writes the sample into slot pointer mod length, then convolves starting from the slot
        /// after it, the oldest sample, so firCoeff[0] weights the oldest and the last coefficient
        /// the newest; slots not yet written hold 0. Example: length 3, samples 1, 2, 3, 4 leave
        /// the ring as [4, 2, 3] with pointer 4, and the output is 2·c0 + 3·c1 + 4·c2.
        /// </summary>
        void AddToDelayLine(float value)
        {
            if (delayline != null)
            {
                int i;
                i = this.DelayLinePointer % delayline.Length;
                delayline[i] = value;
                this.DelayLinePointer++;
                if (this.firCoeff != null && this.firCoeff.Length == this.delayline.Length)
                {
                    double Val = 0;
                    int ptr = DelayLinePointer;
                    for (int j = 0; j < delayline.Length; j++)
                    {
                        i = ptr % delayline.Length;
                        Val += this.delayline[i] * this.firCoeff[j];
                        ptr++;
                    }
                    if (Val < ValueDelayLineMin) ValueDelayLineMin = (float)Val;
                    if (Val > ValueDelayLineMax) ValueDelayLineMax = (float)Val;
                }
            }
        }

        /// <summary>
        /// Returns false only when scope is None; each accumulator moves only when its own bit is
        /// set, so Mean needs both the Count and Sum bits, and StandardDeviation needs Count, Sum
        /// and StDev.
        /// </summary>
        public bool AddValue(float value)
        {
            if (scope == EmitterMeasureSetScope.None) return false;

            if ((scope & EmitterMeasureSetScope.Count) > 0)
            {
                Count++;
            }

            if ((scope & EmitterMeasureSetScope.PlusMinus) > 0)
            {
                if (value < ValueMin) ValueMin = value;
                if (value > ValueMax) ValueMax = value;
            }
            if ((scope & EmitterMeasureSetScope.Sum) > 0)
            {
                Sum += value;
            }
            if ((scope & EmitterMeasureSetScope.StDev) > 0)
            {
                SqrSum += value * value;
            }

            if ((scope & EmitterMeasureSetScope.SpreadFir) > 0)
            {
                if (delayline != null) AddToDelayLine(value);
            }
            return true;
        }

        public float Mean
        {
            get
            {
                if (Count > 0) return Sum / Count;
                else return 0;
            }
        }

        /// <summary>
        /// Before any PlusMinus sample, max is Single.MinValue and min Single.MaxValue; their
        /// difference overflows to negative infinity, so 0 is returned instead.
        /// </summary>
        public float Spread
        {
            get
            {
                float ret = ValueMax - ValueMin;
                if (!Single.IsInfinity(ret)) return ret;
                else return 0f;
            }
        }

        public float DelayLineSpread
        {
            get
            {
                float ret = ValueDelayLineMax - ValueDelayLineMin;
                if (!Single.IsInfinity(ret)) return ret;
                else return 0f;
            }
        }

        // The standard deviation is the square root of variance
        public float StandardDeviation
        {
            get
            {
                // Sample standard deviation from running sums, dividing by Count − 1. Example: 1,
                // 2, 3 give Sum 6 and SqrSum 14, so (14 − 36/3) / 2 = 1 and the result is 1.
                // Math.Abs keeps the radicand non-negative, so Sqrt cannot return NaN.
                if (Count > 1) return (float)Math.Sqrt(Math.Abs((SqrSum - (Sum * Sum) / Count) / (Count - 1)));
                else return 0;
            }

        }

        /// <summary>
        /// Minimum and maximum start at the opposite float extremes, so the first sample replaces
        /// both.
        /// </summary>
        public void Clear()
        {
            Sum = 0;
            SqrSum = 0;
            Count = 0;
            ValueMax = Single.MinValue;
            ValueMin = Single.MaxValue;
            ValueDelayLineMax = Single.MinValue;
            ValueDelayLineMin = Single.MaxValue;
            Complete = false;
        }

        public override string ToString()
        {
            StringBuilder sbResult = new StringBuilder();
            sbResult.Append(" Mean=");
            sbResult.Append(Mean);
            sbResult.Append(" Spread=");
            sbResult.Append(Spread);
            sbResult.Append(" max=");
            sbResult.Append(ValueMax);
            sbResult.Append(" min=");
            sbResult.Append(ValueMin);
            return sbResult.ToString();
        }
    }
}
