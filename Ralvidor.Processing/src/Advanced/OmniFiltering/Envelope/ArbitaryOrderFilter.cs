using System;

namespace Ralvidor.Processing.Advanced.OmniFiltering.Envelope
{
    /// <summary>
    /// Low-pass of any order: Order one-pole sections in a row, each with the cutoff Compute sets.
    /// The history is the sections' outputs, carried between blocks by the caller.
    /// </summary>
    class ArbitaryOrderFilter
    {
        readonly double SamplingFrequency;
        readonly double[] state;
        double alpha;

        public ArbitaryOrderFilter(double SamplingFrequency, int Order)
        {
            this.SamplingFrequency = SamplingFrequency;
            state = new double[Math.Max(1, Order)];
        }

        /// <summary>Sets the sections' cutoff in hertz.</summary>
        public void Compute(double Frequency)
        {
            double rc = 1.0 / (2 * Math.PI * Frequency);
            double dt = 1.0 / SamplingFrequency;
            alpha = dt / (rc + dt);
        }

        public double Apply(double Value)
        {
            for (int i = 0; i < state.Length; i++)
            {
                state[i] += alpha * (Value - state[i]);
                Value = state[i];
            }
            return Value;
        }

        public int GetHistoryLength()
        {
            return state.Length;
        }

        public void SetHistoryData(double[] History)
        {
            Array.Copy(History, state, Math.Min(History.Length, state.Length));
        }

        public void GetHistoryData(double[] History)
        {
            Array.Copy(state, History, Math.Min(History.Length, state.Length));
        }
    }
}
