/*
 * Filters samples one at a time through a second-order recursive section, keeping the last two
 * inputs and outputs between calls; GetState and SetState save and restore those four values.
 */
using System;

namespace Ralvidor.CommonData
{
    /// <summary>A second order IIR section with its state (direct form I).</summary>
    public class Biquad
    {
        public double b0, b1, b2, a1, a2;
        public double x1, x2, y1, y2;

        public float Process(float x)
        {
            // Past outputs are subtracted, so a1 and a2 must carry the denominator's sign;
            // afterwards x1 and y1 hold this call's input and output.
            double y = b0 * x + b1 * x1 + b2 * x2 - a1 * y1 - a2 * y2;
            x2 = x1; x1 = x;
            y2 = y1; y1 = y;
            return (float)y;
        }

        public void Reset()
        {
            x1 = x2 = y1 = y2 = 0;
        }

        public double[] GetState()
        {
            return new[] { x1, x2, y1, y2 };
        }

        public void SetState(double[] state)
        {
            // A null array or one of any length but four zeroes the state.
            if (state == null || state.Length != 4) { Reset(); return; }
            x1 = state[0]; x2 = state[1]; y1 = state[2]; y2 = state[3];
        }

        /// <summary>A section from analog prototype terms, normalised by a0.</summary>
        public static Biquad Create(double b0, double b1, double b2, double a0, double a1, double a2)
        {
            // For example, a0 = 2 and b0 = 1 give b0 = 0.5, leaving an implicit a0 of 1.
            return new Biquad { b0 = b0 / a0, b1 = b1 / a0, b2 = b2 / a0, a1 = a1 / a0, a2 = a2 / a0 };
        }
    }
}
