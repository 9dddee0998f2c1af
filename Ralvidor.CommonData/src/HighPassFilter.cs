using System;
using System.Collections;
using System.Collections.Generic;
using Ralvidor.Essentials;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A second-order high-pass (one biquad section) usable sample by sample as an IFilter; a new
    /// one is Frustrated until history seeds it (the input's mean as x, zero as y).
    /// </summary>
    public class HighPassFilter : IFilter, IEnumerable<Biquad>
    {
        readonly double SamplingFrequency;
        Biquad section;
        FilterState State = FilterState.Frustrated;

        public HighPassFilter(double SamplingFrequency, double Freq)
        {
            this.SamplingFrequency = SamplingFrequency;
            Compute(Freq);
        }

        public void Compute(double Freq)
        {
            double w0 = 2 * Math.PI * Freq / SamplingFrequency, alpha = Math.Sin(w0) / (2 * Math.Sqrt(0.5)), c = Math.Cos(w0);
            section = Biquad.Create((1 + c) / 2, -(1 + c), (1 + c) / 2, 1 + alpha, -2 * c, 1 - alpha);
        }

        public float Apply(float data)
        {
            return section.Process(data);
        }

        public bool SetState(FilterState state)
        {
            State = state;
            return true;
        }

        public bool IsFrustrated()
        {
            return State == FilterState.Frustrated;
        }

        /// <summary>{x, y}: the last input and output, taken as the two previous ones.</summary>
        public void SetHistoryData(double[] data)
        {
            if (data == null || data.Length < 2) return;
            section.SetState(new[] { data[0], data[0], data[1], data[1] });
        }

        public double[] GetHistoryData()
        {
            return new[] { section.x1, section.y1 };
        }

        public IEnumerator<Biquad> GetEnumerator()
        {
            yield return section;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
