using System;
using System.Collections.Generic;
using Ralvidor.Essentials;

namespace Ralvidor.CommonData
{
    /// <summary>Designs the IIR sections of the display filters (Butterworth-type sections and notches).</summary>
    public class FilterManager
    {
        /// <summary>Low-pass sections cutting above Freq, Order/2 of them; null when the cut is off or out of range.</summary>
        public static Biquad[] ComputeLow(double SamplingFrequency, double Freq, int Order, bool Enabled)
        {
            if (!Enabled || Freq <= 0 || Freq >= SamplingFrequency / 2) return null;
            var sections = new Biquad[Math.Max(1, Order / 2)];
            for (int i = 0; i < sections.Length; i++)
            {
                double w0 = 2 * Math.PI * Freq / SamplingFrequency, alpha = Math.Sin(w0) / (2 * Math.Sqrt(0.5)), c = Math.Cos(w0);
                sections[i] = Biquad.Create((1 - c) / 2, 1 - c, (1 - c) / 2, 1 + alpha, -2 * c, 1 - alpha);
            }
            return sections;
        }

        /// <summary>A high-pass section cutting below Freq; null when the cut is off or out of range.</summary>
        public static HighPassFilter ComputeHigh(double SamplingFrequency, double Freq, bool Enabled)
        {
            if (!Enabled || Freq <= 0 || Freq >= SamplingFrequency / 2) return null;
            return new HighPassFilter(SamplingFrequency, Freq);
        }

        /// <summary>Notch sections at the notch frequency and, with Delta, its harmonics below half the sampling frequency.</summary>
        public static List<Biquad> ComputeNotchArray(double SamplingFrequency, SoftFilter Notch, bool Enabled)
        {
            if (!Enabled || !Notch.Defined) return null;
            var list = new List<Biquad>();
            for (double f = Notch.Freq; f < SamplingFrequency / 2; f += Notch.Freq)
            {
                double w0 = 2 * Math.PI * f / SamplingFrequency, alpha = Math.Sin(w0) / (2 * 30.0), c = Math.Cos(w0);
                list.Add(Biquad.Create(1, -2 * c, 1, 1 + alpha, -2 * c, 1 - alpha));
                if (Notch.Delta <= 0) break;
            }
            return list.Count > 0 ? list : null;
        }
    }
}
