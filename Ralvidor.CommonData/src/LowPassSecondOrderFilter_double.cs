using System;
using Ralvidor.Essentials;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Second-order low-pass IIR filter in double precision:
    /// y = C0*x + C1*x[-1] + C2*x[-2] + D1*y[-1] + D2*y[-2]. Compute sets the coefficients for a
    /// cut-off frequency at the sampling frequency given to the constructor, with the response
    /// (Bessel, Chebyshev, Butterworth) of its coefficient mode. A new filter is Frustrated: its
    /// history is not yet valid.
    /// </summary>
    public class LowPassSecondOrderFilter_double : IFilter
    {
        public double m_C0, m_C1, m_C2, m_D1, m_D2;
        public double m_PrevX1, m_PrevX2, m_PrevY1, m_PrevY2;

        private readonly double SamplingFrequency;
        private readonly LowPassCoefficientMode Mode;
        private FilterState State = FilterState.Frustrated;

        public LowPassSecondOrderFilter_double(double SamplingFrequency, LowPassCoefficientMode Mode)
        {
            this.SamplingFrequency = SamplingFrequency;
            this.Mode = Mode;
            m_C0 = 1.0;
        }

        /// <summary>Quality factor of the two poles for each response.</summary>
        private double Q
        {
            get
            {
                switch (Mode)
                {
                    case LowPassCoefficientMode.TCHEBYSHEV0_5: return 0.8637;
                    case LowPassCoefficientMode.TCHEBYSHEV1: return 0.9565;
                    case LowPassCoefficientMode.TCHEBYSHEV2: return 1.1286;
                    case LowPassCoefficientMode.TCHEBYSHEV3: return 1.3049;
                    case LowPassCoefficientMode.BATTERWORD: return Math.Sqrt(0.5);
                    default: return 1.0 / Math.Sqrt(3.0);
                }
            }
        }

        /// <summary>Coefficients for the cut-off frequency Freq (bilinear transform).</summary>
        public void Compute(double Freq)
        {
            double w = 2.0 * Math.PI * Freq / SamplingFrequency;
            double alpha = Math.Sin(w) / (2.0 * Q);
            double cos = Math.Cos(w);
            double a0 = 1.0 + alpha;
            m_C0 = (1.0 - cos) / 2.0 / a0;
            m_C1 = (1.0 - cos) / a0;
            m_C2 = m_C0;
            m_D1 = 2.0 * cos / a0;
            m_D2 = -(1.0 - alpha) / a0;
            State = FilterState.Frustrated;
        }

        /// <summary>
        /// Filters one sample; a Frustrated filter first fills its history with it, so a constant
        /// input passes unchanged.
        /// </summary>
        public float Apply(float data)
        {
            if (State == FilterState.Frustrated)
            {
                double gain = (m_C0 + m_C1 + m_C2) / (1.0 - m_D1 - m_D2);
                m_PrevX1 = m_PrevX2 = data;
                m_PrevY1 = m_PrevY2 = data * gain;
                State = FilterState.Work;
            }
            double y = data * m_C0 + m_PrevX1 * m_C1 + m_PrevX2 * m_C2 + m_PrevY1 * m_D1 + m_PrevY2 * m_D2;
            m_PrevX2 = m_PrevX1;
            m_PrevX1 = data;
            m_PrevY2 = m_PrevY1;
            m_PrevY1 = y;
            return (float)y;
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

        public void SetHistoryData(double[] data)
        {
            if (data == null || data.Length < 4)
                return;
            m_PrevX1 = data[0];
            m_PrevX2 = data[1];
            m_PrevY1 = data[2];
            m_PrevY2 = data[3];
        }

        public double[] GetHistoryData()
        {
            return new double[] { m_PrevX1, m_PrevX2, m_PrevY1, m_PrevY2 };
        }
    }
}
